/*
 * Declares easing contracts: an EasingMethod maps a float and names itself, and an EasingType
 * combines a float with a method. It also declares a loadable, updatable, drawable object and a
 * set of match modes.
 */
using Microsoft.Xna.Framework;

namespace GameLibrary.Axe
{
    public interface EasingMethod
    {
        float motion(float d);
        string Name();
    }

    public interface Drawable
    {
        void LoadContent();
        void Update(BraveTo.SunBurn.Framework.Core.GameTime gameTime);
        void Draw(BraveTo.SunBurn.Framework.Core.GameTime gameTime);
    }

    public interface EasingType
    {
        float delta(float d, EasingMethod f);
        string Name();
    }

    public enum MatchType
    {
        Exact,
        All,
        AnyOf,
        None,
        NotAll
    }
}
