/*
 * Content reader for AvatarBlendedAnimation assets that allows background loading; it rejects any
 * stream that is not an XnbFormatReader and otherwise returns a new AvatarBlendedAnimation without
 * reading stream data.
 */
namespace AvatarHollow_Xbox360Release
{
	using System;
	using AvatarAnimationCore;
	using BraveTo.SunBurn.Framework.Content;

	public class AvatarBlendedAnimationDataReader : ContentTypeReader<AvatarBlendedAnimation>{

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
			AvatarBlendedAnimation animation = new AvatarBlendedAnimation();
			
			return animation;
		}
	}
}
