/*
 * Specialises a projectile into a rocket that repeats a positional motion sound while it moves and
 * trails smoke particles from its position each frame. Update runs the base projectile update
 * before the sound timer.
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
using GameLibrary.Axe.Audio;
#endregion

namespace GameLibrary
{
    public class RocketProjectile : Projectile
    {
        private TriggerContext bazookaContext = new TriggerContext(1);
        private Tween soundTween = new Tween(0, 1, 0.35f);

        public RocketProjectile()
        {
            projectileType = ProjectileType.Rocket;
            speed = 0.25f;
            // Replaces whatever life tween the base set up.
            lifeTween = new Tween(0.0f, 1f, 18.0f);

            // Starting complete makes the first Update play the motion sound at once and reset the
            // timer.
            soundTween.MakeComplete();
        }

        public override void Update(GameTime gameTime)
        {
            base.Update( gameTime );

            soundTween.Update( gameTime );
            if (soundTween.IsComplete())
            {
                soundTween.Reset();

                // Each time the timer ends, the sound is placed relative to the local player and
                // the rocket's current position.
                AudioManager.Play3d( BaseGameProgram.Instance.player.Position, Position, 
                    GameAudio.RocketMotion, GameAudio.Player, false );
            }
        }

        public override void DrawAfterRendering(GameTime gameTime, Matrix view, Matrix projection)
        {
            // Rotates by modelRotation about X, then Y, then Z, then moves to the rocket's
            // position before emitting smoke.
            Matrix worldMatrix =
                      Matrix.CreateRotationX(modelRotation.X)
                    * Matrix.CreateRotationY(modelRotation.Y)
                    * Matrix.CreateRotationZ(modelRotation.Z)

                    * Matrix.CreateTranslation(this.Position.X, this.Position.Y, this.Position.Z);

            ParticleUtil.rocketSmokeParticleSystem.Emit( ref worldMatrix, gameTime.ElapsedGameTime.Milliseconds, bazookaContext );
        }
    }
}
