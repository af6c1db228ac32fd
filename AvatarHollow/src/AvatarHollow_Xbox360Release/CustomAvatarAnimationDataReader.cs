/*
 * Content reader that builds a CustomAvatarAnimationData from an XnbFormatReader stream and may
 * run on background loading threads. It reads a clip name, a length, a keyframe count, and then
 * for each keyframe a bone index, a matrix converted to XNA and a time.
 */
namespace AvatarHollow_Xbox360Release
{
	using System;
	using System.Collections.Generic;
	using AvatarHollow_Xbox360Release;
	using AvatarAnimationCore;
	using BraveTo.SunBurn.Framework.Content;
	using GameLibrary;

	public class CustomAvatarAnimationDataReader : ContentTypeReader<CustomAvatarAnimationData>{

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

			CustomAvatarAnimationData data = new CustomAvatarAnimationData();
			data.Name = reader.ReadString();
			// Clip length and keyframe times are read as seconds, so 1.5 becomes a 1.5 second
			// TimeSpan.
			TimeSpan length = TimeSpan.FromSeconds(reader.ReadDouble());
			data.Length = length;
			
			// The count prefixes the keyframes; zero or a negative count yields an empty list, and
			// keyframes keep their stored order.
			int keyframeCount = reader.ReadInt32();
			List< AvatarKeyFrame > keyframes = new List<AvatarKeyFrame>();
			for(int i = 0; i < keyframeCount; ++i) {
				AvatarKeyFrame keyframe = new AvatarKeyFrame();
				int index = reader.ReadInt32();
				keyframe.Bone = index;
				BraveTo.SunBurn.Framework.Primitives.Matrix matrix = reader.ReadMatrix();
				XnaMathUtil.toXnaMatrix(matrix, ref keyframe.Transform);


				TimeSpan time = TimeSpan.FromSeconds(reader.ReadDouble());
				keyframe.Time = time;
				keyframes.Add(keyframe);
				
			}
			
			data.Keyframes = keyframes;
			
			return data;
		}
	}
}
