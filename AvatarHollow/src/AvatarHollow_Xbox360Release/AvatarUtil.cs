/*
 * Loads the avatar animation clips once into a static cache keyed by the AnimationType value as
 * int, then builds per-avatar sets of playable animations from that cache. LoadContent must run
 * before either Create method, since they read the cache with the dictionary indexer and a missing
 * key throws KeyNotFoundException. Each Create call returns a new dictionary with new player
 * objects, so every avatar keeps its own playback position while the clip name, length and
 * keyframes come from the shared cached data. The player set and the enemy set use different keys
 * and different built-in presets.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework.GamerServices;
using Vector3 = Microsoft.Xna.Framework.Vector3;
using AvatarAnimationCore;
using GameLibrary;
using BraveTo.SunBurn.Engine.Core;
using Matrix = Microsoft.Xna.Framework.Matrix;

namespace AvatarHollow_Xbox360Release
{
	public class AvatarUtil 
	{
		public AvatarUtil() {}
		
        /// <summary>
        /// Shared cache of loaded clip data, filled by LoadContent and only read by the Create
        /// methods.
        /// </summary>
        public static Dictionary<int, CustomAvatarAnimationData> animationReferenceData = new Dictionary<int, CustomAvatarAnimationData>();
        //there only 11 animations, the animations which were marked as STOP are for the Enemies
        public static void LoadContent()
        {
			// The four shooting keys all share the same Shoot clip.
			animationReferenceData[(int)AnimationType.RunningGeneric] = GameLibrary.BaseGameProgram.Instance.ContentDatabase.Load<CustomAvatarAnimationData>("AvatarAnimations/Run");       //RUN
			animationReferenceData[(int)AnimationType.Faint] = GameLibrary.BaseGameProgram.Instance.ContentDatabase.Load<CustomAvatarAnimationData>("AvatarAnimations/Faint");     //DIE
			
			// The ThrowGrenade key is filled with the first-person axe swing clip.
			animationReferenceData[(int)AnimationType.ThrowGrenade] = GameLibrary.BaseGameProgram.Instance.ContentDatabase.Load<CustomAvatarAnimationData>("AvatarAnimations/SwingAxeFirstPerson");		//MELEE
			// Each load goes through the content database by asset name, with the same Shoot asset
			// requested once for each of the four shooting keys.
			animationReferenceData[(int)AnimationType.ShootPistol] = GameLibrary.BaseGameProgram.Instance.ContentDatabase.Load<CustomAvatarAnimationData>("AvatarAnimations/Shoot");		//REACT - Private D - STOP
			animationReferenceData[(int)AnimationType.ShootRifle] = GameLibrary.BaseGameProgram.Instance.ContentDatabase.Load<CustomAvatarAnimationData>("AvatarAnimations/Shoot");		//REACT - Private E - STOP
			animationReferenceData[(int)AnimationType.ShootBazooka] = GameLibrary.BaseGameProgram.Instance.ContentDatabase.Load<CustomAvatarAnimationData>("AvatarAnimations/Shoot");		//REACT - Private F - STOP
			animationReferenceData[(int)AnimationType.ShootUzi] = GameLibrary.BaseGameProgram.Instance.ContentDatabase.Load<CustomAvatarAnimationData>("AvatarAnimations/Shoot");		//REACT - Private de3 - STOP
			
			//First person melee - axe
			animationReferenceData[(int)AnimationType.WeaponUp] = GameLibrary.BaseGameProgram.Instance.ContentDatabase.Load<CustomAvatarAnimationData>("AvatarAnimations/MeleeUpFirstPerson");
			animationReferenceData[(int)AnimationType.WeaponDown] = GameLibrary.BaseGameProgram.Instance.ContentDatabase.Load<CustomAvatarAnimationData>("AvatarAnimations/MeleeDownFirstPerson");
			animationReferenceData[(int)AnimationType.WeaponWalking] = GameLibrary.BaseGameProgram.Instance.ContentDatabase.Load<CustomAvatarAnimationData>("AvatarAnimations/MeleeWalkingFirstPerson");
        }
		
		/// <summary>
		/// Builds ten custom players plus the built-in stand preset under Idle, eleven keys in all.
		/// Any AnimationType outside these keys has no entry, so AvatarPlayer lookups for it throw.
		/// </summary>
		public static Dictionary<int, IAvatarAnimation> CreateAnimationData()
        {
            Dictionary<int, IAvatarAnimation> animations = new Dictionary<int, IAvatarAnimation>();

			// clip is reused as a temporary for each key; a key missing from the cache makes the
			// indexer throw.
			CustomAvatarAnimationData clip;
			
			//faint
			clip = animationReferenceData[(int)AnimationType.Faint];
			// Only the name, length and keyframes of the cached data are passed; the last argument
			// is null for every player built here.
			animations[(int)AnimationType.Faint] = new CustomAvatarAnimationPlayer( clip.Name, clip.Length, clip.Keyframes, null);
			
			//Run
			clip = animationReferenceData[(int)AnimationType.RunningGeneric];
			animations[(int)AnimationType.RunningGeneric] = new CustomAvatarAnimationPlayer( clip.Name, clip.Length, clip.Keyframes, null);
			
			//Shoot
			clip = animationReferenceData[(int)AnimationType.ShootPistol];
			animations[(int)AnimationType.ShootPistol] = new CustomAvatarAnimationPlayer( clip.Name, clip.Length, clip.Keyframes, null);
			
			//Shoot
			clip = animationReferenceData[(int)AnimationType.ShootUzi];
			animations[(int)AnimationType.ShootUzi] = new CustomAvatarAnimationPlayer( clip.Name, clip.Length, clip.Keyframes, null);
			
			//Shoot
			clip = animationReferenceData[(int)AnimationType.ShootRifle];
			animations[(int)AnimationType.ShootRifle] = new CustomAvatarAnimationPlayer( clip.Name, clip.Length, clip.Keyframes, null);
			
			//Shoot
			clip = animationReferenceData[(int)AnimationType.ShootBazooka];
			animations[(int)AnimationType.ShootBazooka] = new CustomAvatarAnimationPlayer( clip.Name, clip.Length, clip.Keyframes, null);
			
			//Axe
			clip = animationReferenceData[(int)AnimationType.ThrowGrenade];
			animations[(int)AnimationType.ThrowGrenade] = new CustomAvatarAnimationPlayer( clip.Name, clip.Length, clip.Keyframes, null);
					
			//melee up
			clip = animationReferenceData[(int)AnimationType.WeaponUp];
			animations[(int)AnimationType.WeaponUp] = new CustomAvatarAnimationPlayer( clip.Name, clip.Length, clip.Keyframes, null);
		
			//melee down
			clip = animationReferenceData[(int)AnimationType.WeaponDown];
			animations[(int)AnimationType.WeaponDown] = new CustomAvatarAnimationPlayer( clip.Name, clip.Length, clip.Keyframes, null);
			
			//wielded
			clip = animationReferenceData[(int)AnimationType.WeaponWalking];
			animations[(int)AnimationType.WeaponWalking] = new CustomAvatarAnimationPlayer( clip.Name, clip.Length, clip.Keyframes, null);

            // The Idle key is the built-in standing animation, used while no custom clip is playing.
            animations[(int)AnimationType.Idle] = new AvatarAnimation(AvatarAnimationPreset.Stand1);

            // The caller owns the returned dictionary; nothing here keeps a reference to it.
            return animations;
        }
		
		/// <summary>
		/// Enemy set: keys 0 to 3 first get built-in presets, then the Run and Shoot custom players
		/// are added.
		/// </summary>
		public static Dictionary<int, IAvatarAnimation> CreateEnemyAnimationData()
		{
			Dictionary<int, IAvatarAnimation> animations = new Dictionary<int, IAvatarAnimation>();
			
			for(int i = 0; i < 4; ++i)
			{
				// The int i is both the dictionary key and the preset value, so key 2 holds the
				// preset whose value is 2.
				animations[i] = new AvatarAnimation((AvatarAnimationPreset)i);		
			}
			CustomAvatarAnimationData clip;		
			//Run
			clip = animationReferenceData[(int)AnimationType.RunningGeneric];
			// If RunningGeneric or ShootPistol has an int value from 0 to 3, this assignment
			// replaces the preset stored under that key.
			animations[(int)AnimationType.RunningGeneric] = new CustomAvatarAnimationPlayer( clip.Name, clip.Length, clip.Keyframes, null);
			
			//Shoot
			clip = animationReferenceData[(int)AnimationType.ShootPistol];
			animations[(int)AnimationType.ShootPistol] = new CustomAvatarAnimationPlayer( clip.Name, clip.Length, clip.Keyframes, null);
		
			return animations;
			
		}
		
		
		
	}
}
