namespace SkinnedModel {
	using System;
	using System.Collections.Generic;
	using BraveTo.SunBurn.Framework.Content;
	using Microsoft.Xna.Framework;

   
	/// <summary>
	/// An animation clip is the runtime equivalent of the 
	/// Microsoft.Xna.Framework.Content.Pipeline.Processors.AnimationClip type. 
	/// It holds all the keyframes needed to describe a single animation.
	/// </summary>
	public class AnimationClip{
		/// <summary>
		/// Keyframes should be sorted by time, as the property summary states.
		/// </summary>
		public AnimationClip(TimeSpan duration, List<Keyframe> keyframes){
			Duration = duration;
			Keyframes = keyframes;
		}

		AnimationClip()
		{
		}

		/// <summary>
		/// Gets the total length of the animation.
		/// </summary>
		public TimeSpan Duration{get;set;}

		/// <summary>
		/// Gets a combined list containing all the keyframes for all bones,
		/// sorted by time.
		/// </summary>
		public List<Keyframe> Keyframes{get;set;}

		/// <summary>
		/// Accepts only an XnbFormatReader and throws on any other reader, since ReadObject is
		/// needed for the nested values.
		/// </summary>
		public static AnimationClip Read(ContentBinaryReader input){
			var reader			= input as XnbFormatReader;
			if(reader == null)	throw new Exception("Reader requires an xnb file stream.");

			//Construct the animation clip
			var clip			= new AnimationClip();
			// The duration comes first, then the keyframe count, then that many keyframes; this
			// order must match the writer.
			clip.Duration		= reader.ReadObject<TimeSpan>();
			//Read how many frames to generate
			int keyframeCount	= reader.ReadInt32();
			// The count is used as the initial capacity; a count of zero leaves an empty list.
			clip.Keyframes		= new List<Keyframe>(keyframeCount);
			//Read the bones and its corresponding keyframes
			for(int keyframeNum = 0; keyframeNum < keyframeCount; keyframeNum++)
				clip.Keyframes.Add(reader.ReadObject<Keyframe>());

			return clip;
		}
	}

}
