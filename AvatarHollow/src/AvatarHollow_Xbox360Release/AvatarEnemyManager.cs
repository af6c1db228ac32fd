/*
 * Fills each enemy pack area in the scene with a random number of nomads. GeneratePacks reseeds
 * the shared generator, scans all scene entities for pack-area components, empties each area's
 * list and passes it to generateEnemies. That method picks spots inside the area's box around its
 * centre, sets each nomad's height from a vertical ray cast, and adds it to the area.
 */
using System;
using System.Collections.Generic;
using GameLibrary;
using Microsoft.Xna.Framework;
using BraveTo.SunBurn.Engine.Collision;
using BraveTo.SunBurn.Engine.Core;
using BraveTo.SunBurn.Engine.Rendering;
using BraveTo.SunBurn.Framework.Primitives;
using Vector3 = BraveTo.SunBurn.Framework.Primitives.Vector3;

namespace AvatarHollow_Xbox360Release
{
	public class AvatarEnemyManager : EnemyManager
	{
		private static Random rnd = new Random();
		public RayCollisionPoint firstYHit = new RayCollisionPoint();

		public static Vector3 gravityRay = new Vector3(0, 8, 0);


		public override void GeneratePacks()
		{
			// Reseeding from the program seed repeats the same counts and positions when areas
			// come back in the same order.
			rnd = new Random(BaseGameProgram.RandomSeed);
			SceneInterface scene = BaseGameProgram.Instance.SceneInterface;
			// Clearing first stops repeated calls from stacking duplicate areas.
			enemyPackAreas.Clear();

			List<SceneEntity> sceneEntities = new List<SceneEntity>();
			scene.ObjectManager.Find(sceneEntities, ObjectFilter.All);

			for (int i = 0; i < sceneEntities.Count; i++) {
				EnemyPackAreaComponent packArea = sceneEntities[i].Components.GetComponent<EnemyPackAreaComponent>(false);

				if (packArea != null) {
					packArea.enemies.Clear();
					enemyPackAreas.Add(packArea);
					generateEnemies(packArea);
				}
			}
		}

		public override void generateEnemies(EnemyPackAreaComponent enemyPackArea)
		{
			// The upper bound is exclusive: with min 3 and max 6, a pack gets 3 to 5 nomads.
			int numNomads = rnd.Next(minMonstersPerPack, maxMonstersPerPack);
			for (int j = 0; j < numNomads; j++) {
				Nomad nomad = new Nomad(enemyPackArea);
				nomad.isActive = true;
				int minXRange = (int)(enemyPackArea.CenterPosition.X + EnemyPackAreaComponent.min.X);
				int maxXRange = (int)(enemyPackArea.CenterPosition.X + EnemyPackAreaComponent.max.X);
				int minZRange = (int)(enemyPackArea.CenterPosition.Z + EnemyPackAreaComponent.min.Z);
				int maxZRange = (int)(enemyPackArea.CenterPosition.Z + EnemyPackAreaComponent.max.Z);

				// Bounds are truncated to whole numbers, and the maximum X and Z are never picked.
				nomad.Position = new Vector3(rnd.Next(minXRange, maxXRange), 0, rnd.Next(minZRange, maxZRange));
				// The ray runs from Y = 8 down to Y = -8, so only ground lying in that band sets
				// the height; with no ground hit the nomad stays at Y = 0.
				BaseGameProgram.Instance.SceneInterface.CollisionManager.RayCast(nomad.Position + gravityRay, nomad.Position - gravityRay, ref firstYHit);

				if (firstYHit.ContactObject != null)
					nomad.Position.Y = firstYHit.ContactPoint.Y;
				nomad.PlaceBounds();
				enemyPackArea.enemies.Add(nomad);
			}
		}
	}
}
