/*
 * A single projectile that moves by a fixed step each update and resolves its own hits. Update
 * advances Position, rebuilds the bounding box, ray-casts one step ahead against the scene and
 * ages the life tween. It then tests the local player, remote players and every enemy; any hit or
 * expiry sets IsCompleted. Draw renders the optional model with forward static lighting chosen for
 * the box. Create sets position, velocity and owner, and Reset clears completion and the tween.
 */
using BraveTo.SunBurn.Engine.Collision;
using BraveTo.SunBurn.Engine.Effects;
using BraveTo.SunBurn.Engine.Lights;
using BraveTo.SunBurn.Framework.Core;
using BraveTo.SunBurn.Framework.Graphics;
using BraveTo.SunBurn.Framework.Models;
using BraveTo.SunBurn.Framework.Primitives;

namespace GameLibrary
{
    public class Projectile
    {
        
        private static System.Random rnd = new System.Random();
        /// <summary>
        /// The box spans 1 unit in X and Z and 10 units in Y, centred on Position.
        /// </summary>
        private static Vector3 min = new Vector3(-0.5f, -5, -0.5f);
        private static Vector3 max = new Vector3(0.5f, 5, 0.5f);

        // Projectile Type
        public ProjectileType projectileType = ProjectileType.Bullet;

        // Bounding Box used for collision detection
        public BoundingBox bounds = new BoundingBox(min,max);

        // If the projectile is completed, i.e. will be removed in the next update.
        public bool IsCompleted = false;

        /// <summary>
        /// These are struct fields, updated in place by Create and Update.
        /// </summary>
        public Vector3 Position = new Vector3();
        public Vector3 Velocity = new Vector3();
        public float speed = 1.0f;

        // Base damage
        public int Damage = 10;

        // Indicates that this projectile was fired by a player.
        public bool isPlayerProjectile = true;
        
        public Model model = null;
        public float scale = 1;
        public Vector3 modelRotation = new Vector3();

        // life tween, after X seconds, the projectile desesserts
        public Axe.Tween lifeTween = new Axe.Tween(0, 1, 5);

        // Which player created this projectile
        public int playerId = 0;

        // Detail information about the ray cast collision (if there is one)
        public RayCollisionPoint firstHit;

        /// <summary>
        /// Flat shot: vertical velocity is zero.
        /// </summary>
        public void Create(float Px, float Py, float Pz, float Vx, float Vz, int playerId)
        {
            Create(Px, Py, Pz, Vx, 0, Vz, playerId);
        }

        public void Create(float Px, float Py, float Pz, float Vx, float Vy, float VZ, int playerId)
        {
            Position.X = Px;
            Position.Y = Py;
            Position.Z = Pz;

            Velocity.X = Vx;
            Velocity.Y = Vy;
            Velocity.Z = VZ;

            this.playerId = playerId;
        }

        /// <summary>
        /// Clears completion and restarts the life tween only; position, velocity and owner stay
        /// until the next Create.
        /// </summary>
        public void Reset()
        {
            IsCompleted = false;
            lifeTween.Reset();
        }

        public virtual void Update(GameTime gameTime)
        {
            // The step is speed times Velocity per call and is not scaled by elapsed time, so the
            // distance covered depends on the update rate; movement continues even after
            // IsCompleted is set.
            Position.X = Position.X + (speed * Velocity.X);
            Position.Y = Position.Y + (speed * Velocity.Y);
            Position.Z = Position.Z + (speed * Velocity.Z);

            if (!IsCompleted)
            {
                bounds.Min = Position + min;
                bounds.Max = Position + max;
                
                // Casts from the new position to where the next step will land, so a scene hit is
                // found one step ahead.
                BaseGameProgram.Instance.SceneInterface.CollisionManager.RayCast(Position, Position + (speed * Velocity), ref firstHit);

                if (firstHit.ContactObject != null)
                {
                    IsCompleted = true;
                    BaseGameProgram.Instance.mainGameScreen.projectileHitHelper.registerHit(firstHit.ContactPoint,projectileType);
                }

                // The tween ages with game time, unlike the movement, so lifetime is time-based
                // while range depends on frame rate.
                lifeTween.Update(gameTime);

                if (lifeTween.IsComplete())
                    IsCompleted = true;

                if (isPlayerProjectile)
                {
                    // Shots never test their own shooter; a shot from player 2 can hurt the local
                    // player only if the local id is not 2.
                    if (playerId != BaseGameProgram.Instance.player.id)
                    {
                        // Check our player
                        if (BaseGameProgram.Instance.player.collisionBounds.Intersects(bounds))
                        {
                            BaseGameProgram.Instance.player.Hit(Damage);
                            IsCompleted = true;
                        }

                        // Remote players other than the shooter only stop the shot; damage is not
                        // applied locally, only the local player's Hit is called.
                        foreach (Player pl in BaseGameProgram.Instance.players.Values)
                        {
                            if (pl.isRemote && pl.id != playerId && pl.collisionBounds.Intersects(bounds))
                            {
                                IsCompleted = true;
                            }
                        }
                    } 
                }

                // Enemy shots stop on any player they touch, local or remote.
                if (!isPlayerProjectile)
                {
                    foreach (Player pl in BaseGameProgram.Instance.players.Values)
                    {
                        if (pl.collisionBounds.Intersects(bounds))
                        {
                            //only hit local player
                            if (!pl.isRemote)
                                BaseGameProgram.Instance.player.Hit(Damage);
                            IsCompleted = true;
                        }
                    }
                }

                // Every projectile, player or enemy, tests every enemy. The loop does not stop at
                // the first hit, so all enemies overlapping the box in the same update each take
                // Damage.
                foreach (EnemyPackAreaComponent epa in BaseGameProgram.Instance.mainGameScreen.enemyManager.enemyPackAreas)
                {
                    foreach (Enemy e in epa.enemies)
                    {
                        if (e.collisionBounds.Intersects(bounds))
                        {
                            e.hit(Damage);
                            IsCompleted = true;
                        }
                    }
                }
            }
            
        }

        public virtual void Draw(GameTime gameTime, Matrix view, Matrix projection)
        {
            if (model != null)
            {
                // Lighting is gathered for the collision box, not the model's own extent.
                CompositeLighting lighting = BaseGameProgram.Instance.SceneInterface.LightManager.GetCompositeLighting(bounds, 0.0f, LightingType.ForwardStatic);
                // Bone transforms are copied into a fresh array on every draw.
                Matrix[] bones = new Matrix[model.Bones.Count];
                model.CopyAbsoluteBoneTransformsTo(bones);

                GraphicsDevice device = Platform.Instance.GraphicsDevice;

                foreach (ModelMesh mesh in model.Meshes)
                {
                    // Transforms apply in this order: bone, scale, rotation about X, Y and Z, then
                    // translation to Position.
                    Matrix world = bones[mesh.ParentBone.Index] * Matrix.CreateScale(scale) *
                                                Matrix.CreateRotationX(modelRotation.X) *
                                                Matrix.CreateRotationY(modelRotation.Y) *
                                                Matrix.CreateRotationZ(modelRotation.Z) *
                                   Matrix.CreateTranslation(Position.X, Position.Y, Position.Z);

                    foreach (ModelMeshPart mesh_part in mesh.MeshParts)
                    {
                        BraveTo.SunBurn.Engine.Effects.Forward.LightingEffect mesh_effect = mesh_part.Effect as BraveTo.SunBurn.Engine.Effects.Forward.LightingEffect;

                        mesh_effect.World = world;
                        mesh_effect.View = view;
                        mesh_effect.Projection = projection;

                        // setup lighting
                        mesh_effect.SetStaticLighting(StaticLightingEffectMode.NoNormalMaps, null, ref lighting);

                        mesh_effect.Apply();
                        device.SetBuffers(mesh_part.IndexBuffer, mesh_part.VertexBuffer, mesh_part.VertexOffset);
                        // Each mesh part draws its own index range from its bound buffers.
                        device.DrawIndexedPrimitives(PrimitiveType.TriangleList, 0, mesh_part.NumVertices, mesh_part.StartIndex, mesh_part.PrimitiveCount);
                    }
                }
            }
        }

        /// <summary>
        /// Empty virtual hook; the base class draws nothing here.
        /// </summary>
        public virtual void DrawAfterRendering(GameTime gameTime, Matrix view, Matrix projection) { 

        }
    }
}
