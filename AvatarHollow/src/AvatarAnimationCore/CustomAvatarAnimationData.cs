namespace AvatarAnimationCore
{
	using System;
	using System.Collections.Generic;

	/// <summary>
	/// A custom avatar animation clip as read from content: a name, a length and the key frames of
	/// every bone, sorted by time.
	/// </summary>
	public class CustomAvatarAnimationData
	{
		public string Name { get; set; }
		public TimeSpan Length { get; set; }
		public List<AvatarKeyFrame> Keyframes { get; set; }
	}

	/// <summary>
	/// One bone's transform, relative to its bind pose, from Time on.
	/// </summary>
	public class AvatarKeyFrame
	{
		public int Bone { get; set; }
		public TimeSpan Time { get; set; }
		public Microsoft.Xna.Framework.Matrix Transform;
	}

	/// <summary>
	/// A blended animation as read from content; its reader reads no data, so it carries none.
	/// </summary>
	public class AvatarBlendedAnimation
	{
	}
}
