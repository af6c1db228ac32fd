namespace SkinnedModel {
	using System;
	using System.Collections.Generic;
	using BraveTo.SunBurn.Framework.Content;
	using Microsoft.Xna.Framework;
	using Matrix=BraveTo.SunBurn.Framework.Primitives.Matrix;

	/// <summary>
	/// Contains all the animation data for a single skinned mesh.
	/// </summary>
	public class SkinningData{
		/// <summary>
		/// Stores the given collections as they are, so the caller's lists stay shared with this
		/// instance.
		/// </summary>
		public SkinningData(Dictionary<string, AnimationClip> animationClips, List<Matrix> bindPose, List<Matrix> inverseBindPose, List<int> skeletonHierarchy){
			AnimationClips = animationClips;
			BindPose = bindPose;
			InverseBindPose = inverseBindPose;
			SkeletonHierarchy = skeletonHierarchy;
		}

		/// <summary>
		/// Used only by Read, which fills every property from the stream.
		/// </summary>
		SkinningData(){}

		/// <summary>
		/// Each animation has a name, a duration, and a list of keyframes.
		/// </summary>
		public Dictionary<string, AnimationClip> AnimationClips{get;set;}

		/// <summary>
		/// The bind pose gives the orientation of each bone while in it's default position
		/// </summary>
		public List<Matrix> BindPose{get;set;}

		/// <summary>
		/// Transforms each bone from model space back into the local space of its parent.
		/// </summary>
		public List<Matrix> InverseBindPose{get;set;}

		/// <summary>
		/// Maps each bone to that bone's parent. If a bone has no parent, the corresponding 
		/// hierarchy entry will be -1.
		/// </summary>
		public List<int> SkeletonHierarchy{get;set;}

		/// <summary>
		/// Accepts only an XnbFormatReader and throws on any other ContentBinaryReader, since
		/// ReadObject is needed for nested objects.
		/// </summary>
		public static SkinningData Read(ContentBinaryReader input){
			var reader			= input as XnbFormatReader;
			if(reader == null)	throw new Exception("Reader requires an xnb file stream.");

			// Read order must match the written order: bind pose, inverse bind pose, hierarchy,
			// then the clip count and name/clip pairs.
			var skinningData	= new SkinningData();
			//Read the bind pose
			skinningData.BindPose = reader.ReadObject<List<Matrix>>();
			//Read the inverse bind pose
			skinningData.InverseBindPose = reader.ReadObject<List<Matrix>>();
			//Read the skeleton hierarchy
			skinningData.SkeletonHierarchy = reader.ReadObject<List<int>>();

			//Read the named animation clips
			int animationCount			= reader.ReadInt32();
			// The count is used as the dictionary's initial capacity; a count of zero gives an
			// empty dictionary.
			skinningData.AnimationClips	= new Dictionary<string, AnimationClip>(animationCount);
			for(int clipIndex = 0; clipIndex < animationCount; clipIndex++){
				//Read the clip name
				string animName	= reader.ReadString();
				//Read the clip
				AnimationClip animationClip = reader.ReadObject<AnimationClip>();
				// The indexer is used rather than Add, so a repeated clip name keeps the last clip
				// read instead of throwing.
				skinningData.AnimationClips[animName] = animationClip;
			}
			return skinningData;
		}
	}
}
