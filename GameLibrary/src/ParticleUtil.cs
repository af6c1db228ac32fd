/*
 * Init builds three burst-mode particle systems, for rocket smoke, bullet dust and explosions,
 * stores them in public static fields and submits each to the main game screen's particle system
 * manager. All three share one emitter setup and differ only in texture, burst time, blend mode,
 * starting speed and the size and alpha modifier values. Init reads
 * BaseGameProgram.Instance.mainGameScreen, so that screen and its manager must exist before it
 * runs; calling it again replaces the fields with new systems and submits those as well.
 */
using Enchilada.Particles;
using Enchilada.Particles.Generators;
using Enchilada.Particles.Modifiers;
using BraveTo.SunBurn.Framework.Primitives;


namespace GameLibrary
{
    public class ParticleUtil
    {
        /// <summary>
        /// Null until Init runs, so any code using these fields must run after it.
        /// </summary>
        public static ParticleSystem rocketSmokeParticleSystem;
        public static ParticleSystem bulletDustParticleSystem;
        public static ParticleSystem explosionParticleSystem;

        public static void Init()
        {

            #region Rocket Smoke 
            rocketSmokeParticleSystem = new ParticleSystem("rocketSmoke", 10);

            // Burst mode with a BurstQuantity and BurstRate of 1 is shared by all three emitters,
            // and each caps at 200 particles.
            ParticleEmitter rocketSmokeEmitter = new ParticleEmitter(
                            @"Textures\Smoke",                           /* System Texture */
                            new PointGenerator(),                   /* Generator */
                            5,                                      /* Starting Life */
                            .95f,                                    /* Burst Time */
                            BlendMode.NonPremultiplied,             /* Blend Mode */
                            BillboardStyle.PerspectiveAligned,      /* Billboard Mode */
                            200                                     /* Max Particles */
                        );
            rocketSmokeEmitter.InitialColor = new ColorRange(Color.White);
            rocketSmokeEmitter.InitialSize = new FloatRange(1);
            // Each velocity axis starts between -1 and 1. Dust uses a quarter of that bound and
            // the explosion 1.75 times it, so explosion particles can start up to seven times
            // faster than dust.
            rocketSmokeEmitter.InitialVelocity = new Vector3Range(-Vector3.One, Vector3.One);
            rocketSmokeEmitter.BurstQuantity = 1;
            rocketSmokeEmitter.BurstRate = 1;
            rocketSmokeEmitter.Mode = TriggerMode.Burst;
            // This size pair has the widest spread of the three: its second value is 30 times the
            // first, against 3 times for dust (.25, .75) and explosion (2, 6).
            rocketSmokeEmitter.AddModifier(new Size2Modifier(.1f, 3f));
            // Smoke's first alpha value .7 is lower than the .9 used by dust and explosion; all
            // three share the second value .01.
            rocketSmokeEmitter.AddModifier(new Alpha2Modifier(.7f, .01f));
            rocketSmokeParticleSystem.AddEmitter(rocketSmokeEmitter);

            rocketSmokeParticleSystem.OnSubmittedToManager(BaseGameProgram.Instance.mainGameScreen.particleSystemManager);
            #endregion

            #region Bullet Dust
            bulletDustParticleSystem = new ParticleSystem("bulletDust", 10);

            ParticleEmitter bulletDustEmitter = new ParticleEmitter(
                @"Textures\BulletDust",                           /* System Texture */
                new PointGenerator(),                   /* Generator */
                5,                                      /* Starting Life */
                .75f,                                    /* Burst Time */
                BlendMode.NonPremultiplied,             /* Blend Mode */
                BillboardStyle.PerspectiveAligned,      /* Billboard Mode */
                200                                     /* Max Particles */
            );
            bulletDustEmitter.InitialColor = new ColorRange(Color.White);
            // Dust starts at a quarter of the size 1 used by smoke and explosion.
            bulletDustEmitter.InitialSize = new FloatRange(.25f);
            bulletDustEmitter.InitialVelocity = new Vector3Range(-Vector3.One * .25f, Vector3.One * .25f);
            bulletDustEmitter.BurstQuantity = 1;
            bulletDustEmitter.BurstRate = 1;
            bulletDustEmitter.Mode = TriggerMode.Burst;
            bulletDustEmitter.AddModifier(new Size2Modifier(.25f, .75f));
            bulletDustEmitter.AddModifier(new Alpha2Modifier(.9f, .01f));
            bulletDustParticleSystem.AddEmitter(bulletDustEmitter);

            bulletDustParticleSystem.OnSubmittedToManager(BaseGameProgram.Instance.mainGameScreen.particleSystemManager);
            #endregion

            #region Explosion
            explosionParticleSystem = new ParticleSystem("explosion", 10);

            // Unlike the other two, this emitter blends additively, so overlapping fire particles
            // brighten one another instead of layering.
            ParticleEmitter explosionEmitter = new ParticleEmitter(
                @"Textures\fire",                           /* System Texture */
                new PointGenerator(),                   /* Generator */
                5,                                      /* Starting Life */
                .9f,                                    /* Burst Time */
                BlendMode.Additive,                    /* Blend Mode */
                BillboardStyle.PerspectiveAligned,      /* Billboard Mode */
                200                                     /* Max Particles */
            );
            explosionEmitter.InitialColor = new ColorRange(Color.White);
            explosionEmitter.InitialSize = new FloatRange(1);
            explosionEmitter.InitialVelocity = new Vector3Range(-Vector3.One * 1.75f, Vector3.One * 1.75f);
            explosionEmitter.BurstQuantity = 1;
            explosionEmitter.BurstRate = 1;
            explosionEmitter.Mode = TriggerMode.Burst;
            explosionEmitter.AddModifier(new Size2Modifier(2, 6));
            explosionEmitter.AddModifier(new Alpha2Modifier(.9f, .01f));
            explosionParticleSystem.AddEmitter(explosionEmitter);

            explosionParticleSystem.OnSubmittedToManager(BaseGameProgram.Instance.mainGameScreen.particleSystemManager);
            #endregion

        }
    }
}
