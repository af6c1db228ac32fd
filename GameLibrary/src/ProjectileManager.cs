/*
 * Tracks live projectiles. Each frame it advances every projectile and marks any that leave the
 * world bounds as completed. It then resets the completed ones and drops them from the list.
 * Removal waits for a second pass over a separate list, and both draw methods skip completed
 * entries that are still listed.
 */
namespace GameLibrary {
	using System.Collections.Generic;
	using System.Linq;
	using BraveTo.SunBurn.Framework.Core;
	using BraveTo.SunBurn.Framework.Primitives;

	/// <summary>
	/// A blueprint used for keeping a record of projectiles (Does not do much)
	/// </summary>
	public class ProjectileManager{
		public List<Projectile> projectileList = new List<Projectile>();

		private List<Projectile> projectileToRemoveList = new List<Projectile>();


		public ProjectileManager(){
		}

		public void Add(Projectile p){
			projectileList.Add(p);
		}

		public void Update(GameTime gameTime){
			projectileToRemoveList.Clear();

			// Completed projectiles are only collected here, since removing them inside this index
			// loop would shift later entries down and skip one.
			for(int i = 0; i < projectileList.Count; i++){
				//Update projectile
				projectileList[i].Update(gameTime);

				//Check scope - Deactivate if its out
				checkOutOfScope(projectileList[i]);

				//Remove it from list or it will explode
				if(projectileList[i].IsCompleted){
					projectileToRemoveList.Add(projectileList[i]);
				}
			}

			//Reset and remove from list
			for(int i = 0; i < projectileToRemoveList.Count; i++){
				// Reset runs before removal; Remove drops only the first entry equal to it.
				projectileToRemoveList[i].Reset();
				projectileList.Remove(projectileToRemoveList[i]);
			}
		}

		public virtual void Draw(GameTime gameTime, Matrix view, Matrix projection){
			for(int i = 0; i < projectileList.Count; i++)
				if(!projectileList[i].IsCompleted)
					projectileList[i].Draw(gameTime, view, projection);
		}

		public virtual void DrawAfterRendering(GameTime gameTime, Matrix view, Matrix projection){
			for(int i = 0; i < projectileList.Count; i++)
				if(!projectileList[i].IsCompleted)
					projectileList[i].DrawAfterRendering(gameTime, view, projection);
		}

		public static void checkOutOfScope(Projectile p){
			if(!p.IsCompleted){
				// The floor is a fixed -50 on Y, while the ceiling is Player.WORLD_LIMIT; X and Z
				// are bounded by plus or minus WORLD_LIMIT on both sides. A projectile that is
				// already completed is left as is.
				if(p.Position.Y < -50 || 
				   p.Position.Y > Player.WORLD_LIMIT ||
				   p.Position.Z < -Player.WORLD_LIMIT || p.Position.X < -Player.WORLD_LIMIT ||
				   p.Position.Z > Player.WORLD_LIMIT || p.Position.X > Player.WORLD_LIMIT)
					p.IsCompleted = true;
			}
		}
	}
}
