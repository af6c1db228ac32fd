/*
 * Checks the audio manager and the easing code of the one program the fixture starts per process.
 * The audio tests trigger sounds through menu input, explosions, rockets and walking. They then
 * find those sounds in the manager's playing list and check their audio, flags, volume and
 * lifetime, along with the walking repeat limit and the footstep queue's order. The easing tests
 * drive the types directly with hand-worked numbers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BraveTo.SunBurn.Framework.Audio;
using BraveTo.SunBurn.Framework.Core;
using BraveTo.SunBurn.Framework.Primitives;
using GameLibrary;
using GameLibrary.Axe;
using GameLibrary.Axe.Audio;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace AvatarHollow.Tests
{
    /// <summary>
    /// Sounds played by category, 3D sounds by distance, footsteps through the queue and its
    /// repeat limit. Then the easing library in GameLibrary.Axe.
    /// </summary>
    public class AudioAndEasingTests
    {
        /// <summary>
        /// Each test reads the one shared program's manager, so its playing list may still hold
        /// sounds left by earlier tests.
        /// </summary>
        private static AudioManager Manager => Game.Program.AudioManager;

        private static GameTime Time(double seconds) => new GameTime(TimeSpan.FromSeconds(seconds));

        [Fact]
        public void AMenuMoveSoundPlaysAsAMenuSoundAndIsDroppedAfterItsLength()
        {
            Game.ToMainMenu();
            // The list is copied before the press so that the set difference below holds only the
            // sounds the press started.
            var before = Manager.Playing.ToList();

            Game.Press(Keys.Down);

            List<AudioInstance> started = Manager.Playing.Except(before).ToList();
            Assert.NotEmpty(started);
            Assert.All(started, sound =>
            {
                Assert.Same(GameAudio.MenuMove, sound.Audio);
                Assert.Equal(GameAudio.Menu, sound.Flags);
                Assert.Equal(SoundState.Playing, sound.State);
            });

            // MenuMove is 500 ms long: one millisecond short it still plays, at its length it is gone.
            Manager.Update(new GameTime(TimeSpan.FromMilliseconds(499)));
            Assert.All(started, sound => Assert.Contains(sound, Manager.Playing));
            Manager.Update(new GameTime(TimeSpan.FromMilliseconds(1)));
            Assert.All(started, sound =>
            {
                Assert.DoesNotContain(sound, Manager.Playing);
                Assert.Equal(SoundState.Stopped, sound.State);
            });
        }

        [Fact]
        public void ALoopedSoundPlaysPastItsLengthUntilStopped()
        {
            Vector3 listener = Game.Player.Position;
            AudioManager.Play3d(listener, listener, GameAudio.RocketMotion, GameAudio.Player, true);
            AudioInstance sound = Manager.Playing.Last();
            var changes = new List<(SoundState, SoundState)>();
            // Records each state change as a (new, old) pair, so the check after Stop sees exactly
            // one change, from Playing to Stopped.
            sound.StateChanged += (instance, newState, oldState) => changes.Add((newState, oldState));

            Manager.Update(Time(1)); // RocketMotion is 700 ms long
            Assert.Contains(sound, Manager.Playing);
            Assert.True(sound.Looped);

            sound.Stop();
            Assert.Equal(new[] { (SoundState.Stopped, SoundState.Playing) }, changes);
            // A zero-length update is enough to drop the stopped sound from the playing list; no
            // time has to pass.
            Manager.Update(Time(0));
            Assert.DoesNotContain(sound, Manager.Playing);
        }

        [Theory]
        [InlineData(0f, 1f)]
        [InlineData(25f, 0.75f)]
        [InlineData(100f, 0f)]
        [InlineData(150f, 0f)]
        public void AnExplosionSoundsQuieterFarAwayAndSilentBeyondRange(float distance, float volume)
        {
            Vector3 listener = Game.Player.Position;

            new Explosion().OnHit(new Vector3(listener.X, listener.Y, listener.Z + distance));

            AudioInstance sound = Manager.Playing.Last();
            Assert.Same(GameAudio.Explosion, sound.Audio);
            Assert.Equal(GameAudio.Player, sound.Flags);
            // The expected volumes fall in a line from 1 at the listener to 0 at 100 units, with
            // 25 units giving 0.75, and stay 0 beyond that.
            Assert.Equal(volume, sound.Volume, 4);
        }

        [Fact]
        public void AFlyingRocketRepeatsItsMotionSoundAtItsDistance()
        {
            Vector3 listener = Game.Player.Position;
            var rocket = new RocketProjectile();
            rocket.Create(listener.X + 30, listener.Y + 40, listener.Z, 0, 0, 0, -1); // 50 away, at rest
            // The query adds each sound it sees to this set, so each call returns only the motion
            // sounds that are new since the previous call.
            var seen = new HashSet<AudioInstance>(Manager.Playing);
            Func<List<AudioInstance>> newMotionSounds = () => Manager.Playing
                .Where(s => seen.Add(s) && s.Audio == GameAudio.RocketMotion).ToList();

            rocket.Update(Time(1.0 / 60));
            AudioInstance first = Assert.Single(newMotionSounds());
            // 50 units gives 0.5, the same fall over 100 units that the explosion cases show.
            Assert.Equal(0.5, first.Volume, 4);

            rocket.Update(Time(0.30));
            Assert.Empty(newMotionSounds());
            rocket.Update(Time(0.06)); // 0.36 s since the last play
            Assert.Single(newMotionSounds());
        }

        [Fact]
        public void AWalkingPlayerOnTheGroundPlaysFootstepsNoFasterThanTheRepeatLimit()
        {
            Game.StartOffline();
            Audio[] footsteps = GameAudio.FootstepsQueue.Audio;
            var seen = new HashSet<AudioInstance>(Manager.Playing);
            var footstepFrames = new List<int>();

            // The finally block releases W so that a failing assertion does not leave it held for
            // later tests in the shared process.
            Game.SetKeys(Keys.W);
            try
            {
                for (int frame = 0; frame < 120; frame++)
                {
                    Game.Platform.Frame();
                    // Only sounds not seen before and taken from the footstep queue count, and
                    // each records the frame it appeared in.
                    foreach (AudioInstance sound in Manager.Playing.Where(s => seen.Add(s) && footsteps.Contains(s.Audio)))
                    {
                        Assert.Equal(GameAudio.Player, sound.Flags);
                        footstepFrames.Add(frame);
                    }
                }
            }
            finally
            {
                Game.SetKeys();
            }

            // Two seconds of walking at 60 frames a second, one footstep per 0.34 s at most.
            Assert.InRange(footstepFrames.Count, 5, 6);
            // 0.34 s is 20.4 frames, so footsteps must be at least 21 frames apart; starting at
            // frame 0 that allows frames 0, 21, 42, 63, 84 and 105, six at most.
            for (int i = 1; i < footstepFrames.Count; i++)
                Assert.True((footstepFrames[i] - footstepFrames[i - 1]) / 60.0 >= 0.34,
                    "footsteps at frames " + string.Join(", ", footstepFrames));
        }

        [Fact]
        public void CanPlayLetsTheWalkingSoundThroughOncePerLimit()
        {
            GameAudio gameAudio = Game.Program.GameAudio;
            gameAudio.Update(Time(1)); // whatever came before, the limit has run out

            // The first call passes and starts the limit; an immediate second call is refused, as
            // is a call at 0.30 s.
            Assert.True(gameAudio.canPlay(RepeatableSounds.WalkingSound));
            Assert.False(gameAudio.canPlay(RepeatableSounds.WalkingSound));
            gameAudio.Update(Time(0.30));
            Assert.False(gameAudio.canPlay(RepeatableSounds.WalkingSound));
            // 0.30 + 0.05 = 0.35 s since the allowed call, which is past the limit.
            gameAudio.Update(Time(0.05));
            Assert.True(gameAudio.canPlay(RepeatableSounds.WalkingSound));

            // Only the walking sound has a limit, and the limits are registered once per process.
            Assert.Throws<KeyNotFoundException>(() => gameAudio.canPlay(RepeatableSounds.Fire));
            Assert.Throws<ArgumentException>(() => new GameAudio().Init());
        }

        [Fact]
        public void TheFootstepQueuePlaysEachOfItsSoundsOncePerRound()
        {
            Audio[] footsteps = GameAudio.FootstepsQueue.Audio;
            var queue = new AudioQueue(footsteps);

            for (int round = 0; round < 10; round++)
            {
                // Drawing as many sounds as the queue holds and getting a set equal to the queue
                // means each sound came exactly once in that round.
                List<Audio> played = Enumerable.Range(0, footsteps.Length).Select(i => queue.GetAudio()).ToList();
                Assert.True(played.ToHashSet().SetEquals(footsteps), "round " + round);
            }

            AudioInstance instance = queue.NewInstance(GameAudio.Player);
            Assert.Contains(instance.Audio, footsteps);
            Assert.Equal(GameAudio.Player, instance.Flags);

            Assert.Throws<DivideByZeroException>(() => new AudioQueue().GetAudio());
        }

        // Easing library

        private static readonly Dictionary<string, EasingType> Types = new Dictionary<string, EasingType>
        {
            { "In", new In() }, { "Out", new Out() }, { "InOut", new InOut() }, { "PingPong", new PingPong() },
        };

        /// <summary>
        /// Keyed by what Name returns, so the method strings in the cases must match those names;
        /// two equal names would make ToDictionary throw.
        /// </summary>
        private static readonly Dictionary<string, EasingMethod> Methods = new[]
        {
            new Linear(), new Quadratic(), new Cubic(), new Quartic(), new Quintic(), new Sine(), (EasingMethod)new Back(),
        }.ToDictionary(m => m.Name());

        /// <summary>
        /// Worked cases: Quadratic In at 0.5 is 0.5² = 0.25; Out at 0.25 is 1 − 0.75² = 0.4375;
        /// InOut at 0.25 is half of In at 0.5, which is 0.125, and at 0.75 mirrors it to 0.875;
        /// Back dips to −0.125 at 0.5 yet starts at 0 and ends at 1.
        /// </summary>
        [Theory]
        [InlineData("In", "Linear", 0.3f, 0.3f)]
        [InlineData("In", "Quadratic", 0.5f, 0.25f)]
        [InlineData("In", "Cubic", 0.5f, 0.125f)]
        [InlineData("In", "Quartic", 0.5f, 0.0625f)]
        [InlineData("In", "Quintic", 0.5f, 0.03125f)]
        [InlineData("In", "Sine", 0f, 0f)]
        [InlineData("In", "Sine", 1f, 1f)]
        [InlineData("In", "Back", 0f, 0f)]
        [InlineData("In", "Back", 0.5f, -0.125f)]
        [InlineData("In", "Back", 1f, 1f)]
        [InlineData("Out", "Quadratic", 0.25f, 0.4375f)]
        [InlineData("InOut", "Quadratic", 0.25f, 0.125f)]
        [InlineData("InOut", "Quadratic", 0.5f, 0.5f)]
        [InlineData("InOut", "Quadratic", 0.75f, 0.875f)]
        [InlineData("PingPong", "Linear", 0.25f, 0.5f)]
        [InlineData("PingPong", "Linear", 0.75f, 0.5f)]
        public void EasingTypesAndMethodsGiveTheValuesTheirCommentsState(string type, string method, float d, float expected)
        {
            Assert.Equal(expected, Types[type].delta(d, Methods[method]), 5);
        }

        [Theory]
        [InlineData(0.5f, 0.28f)] // 0.5 * 0.16 + 0.5 * 0.4
        [InlineData(0f, 0.4f)]    // the input unchanged
        [InlineData(1f, 0.16f)]   // the eased value only
        public void AnEasingsScaleBlendsTheEasedValueWithTheInput(float scale, float expected)
        {
            // Quadratic In gives 0.16 for the input 0.4, and that is the eased value the scale
            // blends with.
            var easing = new Easing(new In(), new Quadratic(), scale);

            Assert.Equal(expected, easing.delta(0.4f), 5);
        }

        [Fact]
        public void ASpringStepsVelocityFirstThenPosition()
        {
            var spring = new Spring { Position = 1, Velocity = 0 };

            spring.Update(new GameTime(TimeSpan.FromMilliseconds(16)));

            Assert.Equal(-0.16f, spring.Velocity, 5);
            // The position moves with the new velocity: 1 + (−0.16 × 0.016) = 0.99744, whereas the
            // old zero velocity would have left it at 1.
            Assert.Equal(0.99744f, spring.Position, 5);
        }

        [Fact]
        public void ATweenReachesItsEndAfterItsDurationAndStops()
        {
            var tween = new Tween(0, 10, 1);

            tween.Update(Time(0.5));
            Assert.Equal(5f, tween.Value, 4);
            Assert.False(tween.IsComplete());

            // 0.5 + 0.75 = 1.25 s, but the time stops at the 1 s duration and the value stops at
            // 10.
            tween.Update(Time(0.75));
            Assert.Equal(1f, tween.Time);
            Assert.Equal(10f, tween.Value);
            Assert.True(tween.IsComplete());

            tween.Reset();
            Assert.Equal(0f, tween.Value);
            Assert.False(tween.IsComplete());
            tween.MakeComplete();
            Assert.Equal(10f, tween.Value);
            Assert.True(tween.IsComplete());
        }

        [Fact]
        public void ALoopingTweenWrapsAndNeverCompletes()
        {
            var tween = new Tween(0, 10, 1, true);

            // 1.25 s wraps to 0.25 s, a quarter of the way from 0 to 10.
            tween.Update(Time(1.25));
            Assert.Equal(0.25f, tween.Time, 4);
            Assert.Equal(2.5f, tween.Value, 3);
            Assert.False(tween.IsComplete());

            // On a looping tween MakeComplete sets the end value, yet IsComplete stays false.
            tween.MakeComplete();
            Assert.Equal(10f, tween.Value);
            Assert.False(tween.IsComplete());
        }

        [Theory]
        [InlineData(0f, 0f)]
        [InlineData(0.25f, 0.5f)]
        [InlineData(0.5f, 1f)]
        [InlineData(0.75f, 0.5f)]
        [InlineData(1f, 0f)]
        public void PingPongGoesUpAndBackDown(float d, float expected)
        {
            // The quarter points both give 0.5: the curve reaches 1 at the midpoint and is back at
            // 0 at the end.
            Assert.Equal(expected, Function.PingPong(d), 5);
        }

        [Fact]
        public void ATinyBounceTweenOvershootsAndSettlesAtItsEnd()
        {
            Assert.Equal(1.125f, Function.TinyBounce(0.5f), 5);
            Assert.Equal(1.185f, Function.TinyBounce(2f / 3), 3);
            var tween = new Tween(0, 10, 1, new Function(Function.TinyBounce));

            tween.Update(Time(0.5));
            // At 0.5 s the curve gives 1.125, so the value overshoots the end to 11.25.
            Assert.Equal(11.25f, tween.Value, 3);
            // 0.5 + 0.6 = 1.1 s, which is past the duration, and the value settles on the end
            // value 10.
            tween.Update(Time(0.6));
            Assert.Equal(10f, tween.Value, 4);
            Assert.True(tween.IsComplete());
        }

        [Fact]
        public void APoolHandsOutItsStorageInTurnAndReusesIt()
        {
            var kept = new object();
            var storage = new object[3];
            storage[1] = kept;
            int made = 0;
            var pool = new Pool<object>(storage, () => { made++; return new object(); });

            // The first three calls walk slots 0, 1 and 2, and the factory fills only the empty
            // slots 0 and 2.
            object first = pool.alloc();
            Assert.Same(kept, pool.alloc());
            object third = pool.alloc();
            Assert.Equal(2, made); // the filled slot was not made again
            Assert.NotSame(first, third);

            // The fourth call wraps to slot 0 and returns the same object, and the later calls
            // continue round the storage.
            Assert.Same(first, pool.alloc());
            Assert.Same(kept, pool.alloc());
            Assert.Same(third, pool.alloc());
            Assert.Equal(2, made);
        }
    }
}
