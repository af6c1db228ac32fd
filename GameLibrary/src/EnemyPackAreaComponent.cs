/*
 * Marks a region holding a pack of enemies and owns that pack's enemy list. Its detect, bound and
 * retreat boxes are anchored on the entity's position at initialisation. EnemyManager calls Update
 * and Draw only while the player overlaps boundArea. Update advances each enemy and removes those
 * whose isDead flag is set and whose deathTween is complete.
 */
using System.Collections.Generic;

using BraveTo.SunBurn.Engine.Rendering;
using BraveTo.SunBurn.Engine.Components;
using BraveTo.SunBurn.Framework.Core;
using BraveTo.SunBurn.Engine.Core;
using BraveTo.SunBurn.Framework.Primitives;

#region using Brivenor.Axe
using GameLibrary.Axe;
#endregion

namespace GameLibrary
{
	public class EnemyPackAreaComponent : BaseComponent<ISceneEntity>
	{
		/// <summary>
		/// These offsets are added to CenterPosition. The detect box spans 16x5x16, the bound box
		/// 120x5x120 and the retreat box 64x5x64, each reaching 2 below and 3 above the centre.
		/// </summary>
		public static Vector3 min = new Vector3(-8f, -2f, -8f);
		public static Vector3 max = new Vector3(8f, 3f, 8f);
		public static Vector3 dMin = new Vector3(-3f, -2f, -3f);
		public static Vector3 dMax = new Vector3(3f, 3f, 3f);
		private static Vector3 boundMin = new Vector3(-60f, -2f, -60f);
		private static Vector3 boundMax = new Vector3(60f, 3f, 60f);

		private static Vector3 retreatBoundMin = new Vector3(-32f, -2f, -32f);
		private static Vector3 retreatBoundMax = new Vector3(32f, 3f, 32f);

		public Vector3 CenterPosition;
		public BoundingBox detectArea = new BoundingBox(min, max);
		public BoundingBox boundArea = new BoundingBox(boundMin, boundMax);
		public BoundingBox retreatArea = 
			new BoundingBox(retreatBoundMin, retreatBoundMax);

		public List<Enemy> enemies = new List<Enemy>();
		public List<Enemy> enemiesToRemove = new List<Enemy>();

		public override void OnInitialize()
		{
			// The boxes are set only here, so they stay put if the entity moves later. Example:
			// centre (100,0,50) gives boundArea from (40,-2,-10) to (160,3,110).
			CenterPosition = ((IMovableObject)ParentObject).World.Translation;
			detectArea.Min = (CenterPosition + min);
			detectArea.Max = (CenterPosition + max);

			boundArea.Min = (CenterPosition + boundMin);
			boundArea.Max = (CenterPosition + boundMax);

			retreatArea.Min = (CenterPosition + retreatBoundMin);
			retreatArea.Max = (CenterPosition + retreatBoundMax);
			base.OnInitialize();
		}

		public override void OnUpdate(GameTime gametime)
		{
			base.OnUpdate(gametime);
		}

		public void Reset()
		{
			enemies.Clear();
		}

		public void Update(GameTime gameTime, Matrix view)
		{
			// Removal is deferred to a second list so that the loop index stays valid while
			// iterating.
			for (int i = 0; i < enemies.Count; i++)
			{
				enemies[i].Update(gameTime);
				if (enemies[i].isDead && enemies[i].deathTween.IsComplete())
				{
					enemies[i].isActive = false;
					enemiesToRemove.Add(enemies[i]);
				}
			}

			for (int i = 0; i < enemiesToRemove.Count; i++)
			{
				enemies.Remove(enemiesToRemove[i]);
			}

			enemiesToRemove.Clear();
		}

		public void Draw(GameTime gameTime, Matrix view, Matrix projection)
		{
			for (int i = 0; i < enemies.Count; i++)
			{
				enemies[i].Draw(gameTime, view, projection);
			}
		}
	}
}
