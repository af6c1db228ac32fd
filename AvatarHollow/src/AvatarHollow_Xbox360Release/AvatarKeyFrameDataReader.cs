/*
 * Content reader that turns one serialized keyframe into an AvatarKeyFrame, and it may run on
 * background loading threads. It needs an XnbFormatReader and reads, in order, an int32 bone
 * index, a SunBurn matrix converted into the XNA Transform field, and a double time.
 */
namespace AvatarHollow_Xbox360Release
{
	using System;
	using AvatarHollow_Xbox360Release;
	using AvatarAnimationCore;
	using BraveTo.SunBurn.Framework.Content;
	using GameLibrary;
	public class AvatarKeyFrameDataReader : ContentTypeReader<AvatarKeyFrame>{

		public override bool SupportsBackgroundLoading
		{
			get
			{
				return true;
			}
		}

		public override object Read(ContentBinaryReader input)
		{
			XnbFormatReader reader = input as XnbFormatReader;
			if( reader == null ) {
				throw new Exception("Reader requires an xnb file stream.");
			}
			AvatarKeyFrame frame = new AvatarKeyFrame();
			int index = reader.ReadInt32();
			frame.Bone = index;
			BraveTo.SunBurn.Framework.Primitives.Matrix matrix = reader.ReadMatrix();
			XnaMathUtil.toXnaMatrix(matrix, ref frame.Transform);
			
			// The stored time is read as milliseconds, so 250.0 becomes a quarter second.
			TimeSpan time = TimeSpan.FromMilliseconds(reader.ReadDouble());
			frame.Time = time;
			
			return frame;
		}
	}
}
