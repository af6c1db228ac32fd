/*
 * Holds the enemy pack areas and updates and draws only those whose boundArea the player's
 * collision box currently overlaps, so distant packs are neither simulated nor rendered.
 * Initialize stores the scene interface, and pack and enemy generation are virtual hooks with
 * empty bodies here.
 */
using System;
using System.Collections.Generic;

using BraveTo.SunBurn.Engine.Rendering;
using BraveTo.SunBurn.Engine.Components;
using BraveTo.SunBurn.Framework.Core;
using BraveTo.SunBurn.Framework.Primitives;
using BraveTo.SunBurn.Engine;
using BraveTo.SunBurn.Engine.Core;

#region using Brivenor.Axe
using GameLibrary.Axe;
#endregion

namespace GameLibrary
{
	public class EnemyManager
	{
		static Random rnd = new Random();

		private SceneInterface sceneInterface;

		/// <summary>
		/// This pack size range is shared by every manager, since the fields are static.
		/// </summary>
		public static int minMonstersPerPack = 1;
		public static int maxMonstersPerPack = 3;

		/// <summary>
		/// These are nested cubes about the origin with half-widths of 80, 150 and 220.
		/// </summary>
		private BoundingBox innerBounds = 
			new BoundingBox(new Vector3(-80f, -80f,  -80f), 
			new Vector3(80f, 80f, 80f));
		private BoundingBox outerBounds = 
			new BoundingBox(new Vector3(-150f, -150f,  -150f), 
			new Vector3(150f, 150f, 150f));
		private BoundingBox farOuterBounds = 
			new BoundingBox(new Vector3(-220f, -220f,  -220f), 
			new Vector3(220f, 220f, 220f));

		public List<EnemyPackAreaComponent> enemyPackAreas = 
			new List<EnemyPackAreaComponent>();

		public void Initialize(SceneInterface sceneInterface)
		{
			this.sceneInterface = sceneInterface;
		}

		public virtual void GeneratePacks()
		{
		}

		public virtual void generateEnemies(EnemyPackAreaComponent enemyPackArea)
		{
		}

		public void Update(GameTime gameTime, Matrix view)
		{
			for (int i = 0; i < enemyPackAreas.Count; i++)
			{
				// The player is read through BaseGameProgram.Instance, so it must exist before
				// Update runs. Draw uses the same test, so only packs that are updated get drawn.
				if (BaseGameProgram.Instance.player.collisionBounds.Intersects(
					enemyPackAreas[i].boundArea))
					enemyPackAreas[i].Update(gameTime, view);
			}
		}

		public void Draw(GameTime gameTime, Matrix view, Matrix projection)
		{
			for (int i = 0; i < enemyPackAreas.Count; i++)
			{
				if (BaseGameProgram.Instance.player.collisionBounds.Intersects(
					enemyPackAreas[i].boundArea))
					enemyPackAreas[i].Draw(gameTime, view, projection);
			}
		}
	}
}
