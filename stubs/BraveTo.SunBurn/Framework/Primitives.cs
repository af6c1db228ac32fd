// Stand-in for the BraveTo.SunBurn engine's primitives: plain structs with public fields whose
// math is handed on to MonoGame's types.
using System;
using Xna = Microsoft.Xna.Framework;

namespace BraveTo.SunBurn.Framework.Primitives
{
    public struct Vector2
    {
        public float X, Y;

        public Vector2(float x, float y)
        {
            X = x;
            Y = y;
        }

        public static Vector2 Zero { get { return new Vector2(0, 0); } }
        public static Vector2 One { get { return new Vector2(1, 1); } }

        public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.X + b.X, a.Y + b.Y); }
        public static Vector2 operator *(Vector2 a, float s) { return new Vector2(a.X * s, a.Y * s); }
    }

    public struct Vector3
    {
        public float X, Y, Z;

        public Vector3(float x, float y, float z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public static Vector3 Zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 One { get { return new Vector3(1, 1, 1); } }
        public static Vector3 Up { get { return new Vector3(0, 1, 0); } }

        internal Xna.Vector3 ToXna() { return new Xna.Vector3(X, Y, Z); }
        internal static Vector3 From(Xna.Vector3 v) { return new Vector3(v.X, v.Y, v.Z); }

        public float Length() { return ToXna().Length(); }

        public void Normalize() { this = Normalize(this); }

        public static Vector3 Normalize(Vector3 v) { return From(Xna.Vector3.Normalize(v.ToXna())); }

        public static Vector3 Transform(Vector3 v, Matrix m) { return From(Xna.Vector3.Transform(v.ToXna(), m.ToXna())); }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.X + b.X, a.Y + b.Y, a.Z + b.Z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.X - b.X, a.Y - b.Y, a.Z - b.Z); }
        public static Vector3 operator -(Vector3 a) { return new Vector3(-a.X, -a.Y, -a.Z); }
        public static Vector3 operator *(Vector3 a, float s) { return new Vector3(a.X * s, a.Y * s, a.Z * s); }
        public static Vector3 operator *(float s, Vector3 a) { return a * s; }

        public override string ToString() { return ToXna().ToString(); }
    }

    public struct Matrix
    {
        public float M11, M12, M13, M14, M21, M22, M23, M24, M31, M32, M33, M34, M41, M42, M43, M44;

        internal Xna.Matrix ToXna()
        {
            return new Xna.Matrix(M11, M12, M13, M14, M21, M22, M23, M24, M31, M32, M33, M34, M41, M42, M43, M44);
        }

        internal static Matrix From(Xna.Matrix m)
        {
            return new Matrix
            {
                M11 = m.M11, M12 = m.M12, M13 = m.M13, M14 = m.M14,
                M21 = m.M21, M22 = m.M22, M23 = m.M23, M24 = m.M24,
                M31 = m.M31, M32 = m.M32, M33 = m.M33, M34 = m.M34,
                M41 = m.M41, M42 = m.M42, M43 = m.M43, M44 = m.M44
            };
        }

        public static Matrix Identity { get { return From(Xna.Matrix.Identity); } }

        public Vector3 Translation
        {
            get { return new Vector3(M41, M42, M43); }
            set { M41 = value.X; M42 = value.Y; M43 = value.Z; }
        }

        public Vector3 Forward { get { return Vector3.From(ToXna().Forward); } }

        public static Matrix CreateTranslation(float x, float y, float z) { return From(Xna.Matrix.CreateTranslation(x, y, z)); }
        public static Matrix CreateTranslation(Vector3 position) { return From(Xna.Matrix.CreateTranslation(position.ToXna())); }
        public static Matrix CreateScale(float scale) { return From(Xna.Matrix.CreateScale(scale)); }
        public static Matrix CreateRotationX(float radians) { return From(Xna.Matrix.CreateRotationX(radians)); }
        public static Matrix CreateRotationY(float radians) { return From(Xna.Matrix.CreateRotationY(radians)); }
        public static Matrix CreateRotationZ(float radians) { return From(Xna.Matrix.CreateRotationZ(radians)); }
        public static Matrix CreateFromYawPitchRoll(float yaw, float pitch, float roll) { return From(Xna.Matrix.CreateFromYawPitchRoll(yaw, pitch, roll)); }

        public static Matrix CreateLookAt(Vector3 cameraPosition, Vector3 cameraTarget, Vector3 cameraUp)
        {
            return From(Xna.Matrix.CreateLookAt(cameraPosition.ToXna(), cameraTarget.ToXna(), cameraUp.ToXna()));
        }

        public static Matrix CreatePerspectiveFieldOfView(float fieldOfView, float aspectRatio, float nearPlane, float farPlane)
        {
            return From(Xna.Matrix.CreatePerspectiveFieldOfView(fieldOfView, aspectRatio, nearPlane, farPlane));
        }

        public static Matrix operator *(Matrix a, Matrix b) { return From(a.ToXna() * b.ToXna()); }
    }

    public struct Color
    {
        public byte R, G, B, A;

        /// <summary>
        /// Each int is cast straight to byte, so values outside 0..255 wrap: 256 becomes 0 and -1
        /// becomes 255. XNA's Color clamps them into 0..255.
        /// </summary>
        public Color(int r, int g, int b, int a)
        {
            R = (byte)r;
            G = (byte)g;
            B = (byte)b;
            A = (byte)a;
        }

        public Color(int r, int g, int b) : this(r, g, b, 255) { }

        /// <summary>
        /// Each channel is truncated, not rounded, and not clamped. For example, 0.999f gives 254,
        /// and 1.5f gives 382, which the byte cast stores as 126. XNA's float Color clamps to 0..1
        /// and rounds.
        /// </summary>
        public Color(float r, float g, float b, float a)
            : this((int)(r * 255), (int)(g * 255), (int)(b * 255), (int)(a * 255)) { }

        public static Color White { get { return new Color(255, 255, 255, 255); } }
        public static Color Black { get { return new Color(0, 0, 0, 255); } }
        public static Color TransparentBlack { get { return new Color(0, 0, 0, 0); } }

        internal Xna.Color ToXna() { return new Xna.Color(R, G, B, A); }
    }

    public struct BoundingBox
    {
        public Vector3 Min, Max;

        public BoundingBox(Vector3 min, Vector3 max)
        {
            Min = min;
            Max = max;
        }

        internal Xna.BoundingBox ToXna() { return new Xna.BoundingBox(Min.ToXna(), Max.ToXna()); }

        public bool Intersects(BoundingBox box) { return ToXna().Intersects(box.ToXna()); }
    }

    public struct Rectangle
    {
        public int X, Y, Width, Height;

        public Rectangle(int x, int y, int width, int height)
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }
    }

    public static class MathHelper
    {
        public const float Pi = Xna.MathHelper.Pi;
        public const float PiOver2 = Xna.MathHelper.PiOver2;
        public const float PiOver4 = Xna.MathHelper.PiOver4;

        public static float ToRadians(float degrees) { return Xna.MathHelper.ToRadians(degrees); }
        public static float Clamp(float value, float min, float max) { return Xna.MathHelper.Clamp(value, min, max); }
    }
}
