/*
 * Keeps a hit position and emits bullet dust particles there for a short while. OnHit sets the
 * position, and each DrawAfterRendering call advances the life tween and emits until it finishes.
 */
#region Using Statements
using Microsoft.Xna.Framework.GamerServices;
using BraveTo.SunBurn.Framework.Core;
using BraveTo.SunBurn.Engine.Core;
using BraveTo.SunBurn.Framework.Primitives;
using BraveTo.SunBurn.Framework.Models;
using BraveTo.SunBurn.Framework.Graphics.Sprites;
using BraveTo.SunBurn.Engine.Lights;
using BraveTo.SunBurn.Framework.Content;
using Enchilada.Particles;
using GameLibrary.Axe;
#endregion

namespace GameLibrary
{
    public class BulletHit
    {
        private TriggerContext bulletDustContext = new TriggerContext(1);
        /// <summary>
        /// Nothing completes this tween at construction, so emission starts at once; if
        /// DrawAfterRendering runs before OnHit, the dust appears at the origin.
        /// </summary>
        public Tween lifeTween = new Tween(0.0f, 1f, 0.33f);
        protected Vector3 hitPosition = new Vector3();

        public virtual void DrawAfterRendering(GameTime gameTime)
        {
            if (!lifeTween.IsComplete())
            {
                lifeTween.Update( gameTime );

                Matrix bulletHitWorld = Matrix.CreateTranslation(hitPosition.X, hitPosition.Y, hitPosition.Z);
                ParticleUtil.bulletDustParticleSystem.Emit( ref bulletHitWorld, gameTime.ElapsedGameTime.Milliseconds, bulletDustContext );
            }
        }


        public virtual void OnHit(Vector3 hitPosition)
        {
            this.hitPosition = hitPosition;
        }
    }
}
