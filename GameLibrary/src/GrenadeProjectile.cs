/*
 * A grenade projectile that climbs and then drops, with arcTween adding vertical motion on top of
 * the base projectile movement. Its speed, scale, lifetime and model are set in the constructor.
 */
using BraveTo.SunBurn.Engine.Rendering;
using BraveTo.SunBurn.Framework.Core;
using BraveTo.SunBurn.Engine.Components;
using BraveTo.SunBurn.Framework.Primitives;
using BraveTo.SunBurn.Engine.Core;

#region using Enchilada
#endregion

#region using Brivenor.Axe
using GameLibrary.Axe;
#endregion

namespace GameLibrary
{
	public class GrenadeProjectile: Projectile
	{
		public Tween arcTween = new Tween(0.04f, -0.002f, 1f);
		public float gravity = 0f;

		public GrenadeProjectile()
		{
			projectileType = ProjectileType.Grenade;
			speed = 0.25f;
			scale = 0.0006f;
			lifeTween = new Tween(0f, 1f, 11f);
			model = AssetLibrary.Grenade;
		}

		public override void Update(GameTime gameTime)
		{
			base.Update(gameTime);
			arcTween.Update(gameTime);
			// A positive tween value lifts the grenade directly. Once the value turns negative it
			// accumulates into gravity, so the fall speeds up each update. Example: values of
			// -0.001 then -0.002 drop the grenade by 0.001 then 0.003.
			if (arcTween.Value < 0f)
			{
				gravity+= arcTween.Value;
				Position.Y+= gravity;
			}
			else
			{
				Position.Y+= arcTween.Value;
			}
		}

		public override void DrawAfterRendering(GameTime gameTime, Matrix view,
            Matrix projection)
		{
		}
	}
}
