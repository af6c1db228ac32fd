/*
 * Tracks hit effects spawned where projectiles land and retires them once they finish. registerHit
 * creates an Explosion for rockets and grenades and a BulletHit for any other type, and both go
 * into one list. DrawAfterRendering draws each effect and removes those whose lifeTween reports
 * complete.
 */
using System.Collections.Generic;

using BraveTo.SunBurn.Engine.Rendering;
using BraveTo.SunBurn.Engine.Components;
using BraveTo.SunBurn.Framework.Core;
using BraveTo.SunBurn.Framework.Primitives;

#region using Brivenor.Axe
using GameLibrary.Axe;
#endregion

namespace GameLibrary
{
	public class ProjectileHitHelper
	{
		List<BulletHit> bulletHitPoints = new List<BulletHit>();
		List<BulletHit> bulletHitPointsToRemove = new List<BulletHit>();

		public ProjectileHitHelper()
		{
		}

		public void registerHit(Vector3 hitPosition, ProjectileType projectileType)
		{
			if (projectileType == ProjectileType.Rocket || 
			    projectileType == ProjectileType.Grenade)
			{
				Explosion explosion = new Explosion();
				explosion.OnHit(hitPosition);
				bulletHitPoints.Add(explosion);
			}
			else
			{
				BulletHit bulletHitPoint = new BulletHit();
				bulletHitPoint.OnHit(hitPosition);
				bulletHitPoints.Add(bulletHitPoint);
			}
		}

		public void DrawAfterRendering(GameTime gameTime)
		{
			// A finished effect is still drawn on its last pass. Removal goes through a second
			// list so that indices stay valid during the loop.
			for (int i = 0; i < bulletHitPoints.Count; i++)
			{
				bulletHitPoints[i].DrawAfterRendering(gameTime);
				if (bulletHitPoints[i].lifeTween.IsComplete())
				{
					bulletHitPointsToRemove.Add(bulletHitPoints[i]);
				}
			}

			for (int i = 0; i < bulletHitPointsToRemove.Count; i++)
			{
				bulletHitPoints.Remove(bulletHitPointsToRemove[i]);
			}

			bulletHitPointsToRemove.Clear();
		}
	}
}
