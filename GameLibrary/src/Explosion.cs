/*
 * Extends a bullet hit into an explosion: OnHit centres a 10-unit damage box on the hit point and
 * plays a positional sound, then each DrawAfterRendering emits explosion and smoke particles until
 * the duration tween ends. On the first such frame every player whose collision bounds touch the
 * box takes random damage, and only once.
 */
using System;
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

namespace GameLibrary
{
    public class Explosion : BulletHit
    {
        static Random rnd = new Random();
        static Vector3 min = new Vector3(-5, -5, -5);
        static Vector3 max = new Vector3(5, 5, 5);

        int explosionDamageMin = 50;
        int explosionDamageMax = 115;
        bool explosionDamageDealt = false;

        public BoundingBox exposionBounds = new BoundingBox( min, max );

        private TriggerContext explosionContext = new TriggerContext(1);
        public Tween durationTween = new Tween(0.0f, 1f, 1.0f);


        /// <summary>
        /// Overrides without calling the base, so the base life tween and bullet dust are not used
        /// here.
        /// </summary>
        public override void DrawAfterRendering( GameTime gameTime )
        {
            if (!durationTween.IsComplete())
            {
                durationTween.Update( gameTime );

                Matrix explosionWorld = Matrix.CreateTranslation(hitPosition.X, hitPosition.Y, hitPosition.Z );
                ParticleUtil.explosionParticleSystem.Emit( ref explosionWorld, gameTime.ElapsedGameTime.Milliseconds, explosionContext );
                ParticleUtil.rocketSmokeParticleSystem.Emit( ref explosionWorld, gameTime.ElapsedGameTime.Milliseconds, explosionContext );

                if (!explosionDamageDealt)
                {
                    // Set before the loop so damage is applied once, however many frames the
                    // explosion lasts.
                    explosionDamageDealt = true;

                    foreach (var player in BaseGameProgram.Instance.players.Values)
                    {
                        if( player.collisionBounds.Intersects( exposionBounds ))
                        {
                            // Random.Next excludes the upper bound, so damage lands between 50 and
                            // 114.
                            player.Hit(rnd.Next(explosionDamageMin, explosionDamageMax));
                        }
                    }
                }
            }
        }

        public override void OnHit(Vector3 hitPosition)
        {
            // The box spans ±5 on each axis: a hit at (10, 0, 3) gives (5, -5, -2) to (15, 5, 8).
            exposionBounds.Min = hitPosition + min;
            exposionBounds.Max = hitPosition + max;
            base.OnHit( hitPosition );
            GameLibrary.Axe.Audio.AudioManager.Play3d(BaseGameProgram.Instance.player.Position, hitPosition, GameAudio.Explosion, GameAudio.Player, false);
        }
    }
}
