/*
 * Declares the game's sound assets, groups them into contexts and a footstep queue, and
 * rate-limits repeatable sounds. Init registers one tween per limited sound, Update advances every
 * tween each frame, and canPlay reports whether a sound's tween has completed, restarting it when
 * it has, so a sound passes at most once per full tween cycle.
 */
using System.Collections.Generic;
using BraveTo.SunBurn;
using GameLibrary.Axe.Audio;

namespace GameLibrary {
    public class GameAudio
    {
        /// <summary>
        /// Single-bit values, so categories can be combined with bitwise OR and tested with AND.
        /// </summary>
        public const int Zombie = 1 << 0;
        public const int Player = 1 << 1;
        public const int Menu = 1 << 2;
        public const int Music = 1 << 3;

        // Menu

        public static readonly Audio MenuMove = new Audio(@"Audio\Menu\MenuMove", 500);
        public static readonly Audio MenuSelect = new Audio(@"Audio\Menu\Menu", 500);

        // Player 

        public static readonly Audio Footstep1 = new Audio(@"Audio\footstep1", 250);
        public static readonly Audio Footstep2 = new Audio(@"Audio\footstep2", 250);
        public static readonly Audio Footstep3 = new Audio(@"Audio\footstep3", 250);
        public static readonly Audio Footstep4 = new Audio(@"Audio\footstep4", 250);

        public static readonly Audio PistolShot = new Audio(@"Audio\pistol-shot", 200);
        public static readonly Audio UziShot = new Audio(@"Audio\uzi-shot", 300);
        public static readonly Audio RifleShot = new Audio(@"Audio\rifle-shot", 300);
        public static readonly Audio RocketShot = new Audio(@"Audio\rocket-shot", 300);
        public static readonly Audio RocketMotion = new Audio(@"Audio\rocket-motion", 700);
        public static readonly Audio Explosion = new Audio(@"Audio\explosion", 1000);
        public static readonly Audio MeleeSwing = new Audio(@"Audio\MeleeSwing", 330);
        public static readonly Audio GunClick = new Audio(@"Audio\hammer-click", 300);

        // Context

        public static readonly AudioContext ContextMenu = new AudioContext(MenuMove, MenuSelect);
        public static readonly AudioContext ContextPlayer = new AudioContext(Footstep1, Footstep2, Footstep3, Footstep4, PistolShot, UziShot, RifleShot, RocketShot, RocketMotion, MeleeSwing, Explosion, GunClick );

        // Queues

        public static readonly AudioQueue FootstepsQueue = new AudioQueue(Footstep1, Footstep2, Footstep3, Footstep4);

        /// <summary>
        /// Static, so all GameAudio instances share the same limits even though Init, Update and
        /// canPlay are instance methods.
        /// </summary>
        private static Dictionary<RepeatableSounds, Axe.Tween> repeatLimits = new Dictionary<RepeatableSounds, Axe.Tween>();

        public void Init()
        {
            // Dictionary.Add throws on a duplicate key, so calling Init a second time raises an
            // exception.
            repeatLimits.Add(RepeatableSounds.WalkingSound, new Axe.Tween(0, 1, 0.34f));
        }

        public void Update( BraveTo.SunBurn.Framework.Core.GameTime gameTime )
        {
            foreach (Axe.Tween limit in repeatLimits.Values)
            {
                limit.Update( gameTime );
            }
        }

        /// <summary>
        /// Throws KeyNotFoundException for a sound not registered in Init; after a true result, it
        /// returns false until Update has driven the reset tween to completion again.
        /// </summary>
        public bool canPlay( RepeatableSounds sound )
        {
            if (repeatLimits[sound].IsComplete())
            {
                repeatLimits[sound].Reset();
                return true;
            }
            return false;
        }

        public static void PlaySpecialSound(int special)
        {
        }
    }
}
