/*
 * Holds one animation keyframe: a bone index, a time and a bone transform. Instances come from the
 * public constructor or from Read, which reads the bone as a 32-bit integer, then the time, then
 * the transform, in that order.
 */
using System;
using BraveTo.SunBurn.Framework.Content;
using BraveTo.SunBurn.Framework.Primitives;

namespace SkinnedModel
{
    public class Keyframe
    {
        int bone;

        public int Bone
        {
            get { return bone; }
            set { bone = value; }
        }


        TimeSpan time;

        public TimeSpan Time { get { return time; } set { time = value; } }


        Matrix transform;

        public Matrix Transform
        {
            get { return transform; }
            set { transform = value; }
        }

        public Keyframe(int bone, TimeSpan time, Matrix transform)
        {
            this.Bone = bone;
            this.Time = time;
            this.Transform = transform;
        }

        private Keyframe() { }

        public static Keyframe Read(ContentBinaryReader input)
        {
            XnbFormatReader cbr = input as XnbFormatReader;
            // Any reader that is not an XnbFormatReader throws before anything is read.
            if (cbr == null) throw new Exception("Reader requires an xnb file stream.");

            Keyframe keyframe = new Keyframe();
            keyframe.Bone = cbr.ReadInt32();
            keyframe.Time = cbr.ReadObject<TimeSpan>();
            keyframe.Transform = cbr.ReadObject<Matrix>();
            return keyframe;
        }
    }
}
