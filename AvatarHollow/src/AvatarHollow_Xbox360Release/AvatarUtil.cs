using System.Collections.Generic;
using Microsoft.Xna.Framework.GamerServices;
using Vector3 = Microsoft.Xna.Framework.Vector3;
using AvatarAnimationCore;
using BraveTo.SunBurn.Engine.Core;
using Matrix = Microsoft.Xna.Framework.Matrix;

namespace AvatarHollow_Xbox360Release
{
	public class AvatarUtil 
	{
		public AvatarUtil() {}
		
        public static Dictionary<int, CustomAvatarAnimationData> animationReferenceData = new Dictionary<int, CustomAvatarAnimationData>();
        //there only 11 animations, the animations which were marked as STOP are for the Enemies
        public static void LoadContent()
        {
			// Keys match AnimationType values; keys 6 to 9 all share the same Shoot clip.
			animationReferenceData[10] = GameLibrary.BaseGameProgram.Instance.ContentDatabase.Load<CustomAvatarAnimationData>("AvatarAnimations/Run");       //RUN
			animationReferenceData[1] = GameLibrary.BaseGameProgram.Instance.ContentDatabase.Load<CustomAvatarAnimationData>("AvatarAnimations/Faint");     //DIE
			
			animationReferenceData[5] = GameLibrary.BaseGameProgram.Instance.ContentDatabase.Load<CustomAvatarAnimationData>("AvatarAnimations/SwingAxeFirstPerson");		//MELEE
			animationReferenceData[6] = GameLibrary.BaseGameProgram.Instance.ContentDatabase.Load<CustomAvatarAnimationData>("AvatarAnimations/Shoot");		//REACT - Private D - STOP
			animationReferenceData[8] = GameLibrary.BaseGameProgram.Instance.ContentDatabase.Load<CustomAvatarAnimationData>("AvatarAnimations/Shoot");		//REACT - Private E - STOP
			animationReferenceData[9] = GameLibrary.BaseGameProgram.Instance.ContentDatabase.Load<CustomAvatarAnimationData>("AvatarAnimations/Shoot");		//REACT - Private F - STOP
			animationReferenceData[7] = GameLibrary.BaseGameProgram.Instance.ContentDatabase.Load<CustomAvatarAnimationData>("AvatarAnimations/Shoot");		//REACT - Private de3 - STOP
			
			//First person melee - axe
			animationReferenceData[2] = GameLibrary.BaseGameProgram.Instance.ContentDatabase.Load<CustomAvatarAnimationData>("AvatarAnimations/MeleeUpFirstPerson");
			animationReferenceData[3] = GameLibrary.BaseGameProgram.Instance.ContentDatabase.Load<CustomAvatarAnimationData>("AvatarAnimations/MeleeDownFirstPerson");
			animationReferenceData[4] = GameLibrary.BaseGameProgram.Instance.ContentDatabase.Load<CustomAvatarAnimationData>("AvatarAnimations/MeleeWalkingFirstPerson");
        }
		
		/// <summary>
		/// Builds the player's animation table; every key from 0 to 10 must be filled because
		/// callers index it by AnimationType without checking.
		/// </summary>
		public static Dictionary<int, IAvatarAnimation> CreateAnimationData()
        {
            Dictionary<int, IAvatarAnimation> animations = new Dictionary<int, IAvatarAnimation>();

			CustomAvatarAnimationData clip;
			
			//faint
			clip = animationReferenceData[1];
			animations[1] = new CustomAvatarAnimationPlayer( clip.Name, clip.Length, clip.Keyframes, null);
			
			//Run
			clip = animationReferenceData[10];
			animations[10] = new CustomAvatarAnimationPlayer( clip.Name, clip.Length, clip.Keyframes, null);
			
			//Shoot
			clip = animationReferenceData[6];
			animations[6] = new CustomAvatarAnimationPlayer( clip.Name, clip.Length, clip.Keyframes, null);
			
			//Shoot
			clip = animationReferenceData[7];
			animations[7] = new CustomAvatarAnimationPlayer( clip.Name, clip.Length, clip.Keyframes, null);
			
			//Shoot
			clip = animationReferenceData[8];
			animations[8] = new CustomAvatarAnimationPlayer( clip.Name, clip.Length, clip.Keyframes, null);
			
			//Shoot
			clip = animationReferenceData[9];
			animations[9] = new CustomAvatarAnimationPlayer( clip.Name, clip.Length, clip.Keyframes, null);
			
			//Axe
			clip = animationReferenceData[5];
			animations[5] = new CustomAvatarAnimationPlayer( clip.Name, clip.Length, clip.Keyframes, null);
					
			//melee up
			clip = animationReferenceData[2];
			animations[2] = new CustomAvatarAnimationPlayer( clip.Name, clip.Length, clip.Keyframes, null);
		
			//melee down
			clip = animationReferenceData[3];
			animations[3] = new CustomAvatarAnimationPlayer( clip.Name, clip.Length, clip.Keyframes, null);
			
			//wielded
			clip = animationReferenceData[4];
			animations[4] = new CustomAvatarAnimationPlayer( clip.Name, clip.Length, clip.Keyframes, null);

            // Key 0 is the built-in standing animation, used while no custom clip is playing.
            animations[0] = new AvatarAnimation(AvatarAnimationPreset.Stand1);

            return animations;
        }
		
		/// <summary>
		/// Enemies use built-in presets for keys 0 to 3, cast straight from the loop index, plus
		/// Run and Shoot clips.
		/// </summary>
		public static Dictionary<int, IAvatarAnimation> CreateEnemyAnimationData()
		{
			Dictionary<int, IAvatarAnimation> animations = new Dictionary<int, IAvatarAnimation>();
			
			for(int i = 0; i < 4; ++i)
			{
				animations[i] = new AvatarAnimation((AvatarAnimationPreset)i);		
			}
			CustomAvatarAnimationData clip;		
			//Run
			clip = animationReferenceData[10];
			animations[10] = new CustomAvatarAnimationPlayer( clip.Name, clip.Length, clip.Keyframes, null);
			
			//Shoot
			clip = animationReferenceData[6];
			animations[6] = new CustomAvatarAnimationPlayer( clip.Name, clip.Length, clip.Keyframes, null);
		
			return animations;
			
		}
		
		
		
	}
}
