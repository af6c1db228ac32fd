namespace AvatarAnimationCore
{
	using System;
	using System.Collections.Generic;
	using Microsoft.Xna.Framework;
	using Microsoft.Xna.Framework.GamerServices;

	/// <summary>
	/// Plays a custom clip's key frames into the 71 avatar bone transforms. Each bone holds the
	/// transform of its last key frame at or before the current position; a bone without one stays
	/// in its bind pose (identity). A clip with no key frames or no length is a still pose.
	/// </summary>
	public class CustomAvatarAnimationPlayer : IAvatarAnimation
	{
		private const int BoneCount = 71;

		private readonly List<AvatarKeyFrame> keyframes;
		private readonly TimeSpan length;
		private readonly Matrix[] boneTransforms = new Matrix[BoneCount];
		private TimeSpan currentPosition;

		/// <summary>
		/// The clips carry no facial expressions, so the last argument is not used.
		/// </summary>
		public CustomAvatarAnimationPlayer(string name, TimeSpan length, List<AvatarKeyFrame> keyframes, object expressionKeyframes)
		{
			this.length = length;
			this.keyframes = keyframes;
			CurrentPosition = TimeSpan.Zero;
		}

		public IList<Matrix> BoneTransforms
		{
			get { return boneTransforms; }
		}

		/// <summary>
		/// Setting the position poses the bones for it, so setting zero rewinds the clip.
		/// </summary>
		public TimeSpan CurrentPosition
		{
			get { return currentPosition; }
			set
			{
				currentPosition = value;
				for (int i = 0; i < BoneCount; i++)
					boneTransforms[i] = Matrix.Identity;
				foreach (AvatarKeyFrame keyframe in keyframes)
				{
					if (keyframe.Time > currentPosition)
						break;
					boneTransforms[keyframe.Bone] = keyframe.Transform;
				}
			}
		}

		/// <summary>
		/// Past the end a looping clip starts over, and any other clip holds its last pose.
		/// </summary>
		public void Update(TimeSpan elapsedAnimationTime, bool loop)
		{
			TimeSpan position = currentPosition + elapsedAnimationTime;
			if (position >= length)
				position = loop && length > TimeSpan.Zero ? TimeSpan.FromTicks(position.Ticks % length.Ticks) : length;
			CurrentPosition = position;
		}
	}
}
