/*
 * Converts math values between SunBurn and XNA types by copying each element, and maps random
 * doubles onto a float range. The conversions write into a ref argument supplied by the caller
 * instead of returning a new value.
 */
namespace GameLibrary {
	using System;
	using BraveTo.SunBurn.Framework.Primitives;


	public static class XnaMathUtil{
		/// <summary>
		/// Convert sunburn matrix to XNA Matrix 
		/// </summary>
		public static void toXnaMatrix(Matrix matrix, ref Microsoft.Xna.Framework.Matrix refMatrix){
			refMatrix.M11	= matrix.M11;
			refMatrix.M12	= matrix.M12;
			refMatrix.M13	= matrix.M13;
			refMatrix.M14	= matrix.M14;

			refMatrix.M21	= matrix.M21;
			refMatrix.M22	= matrix.M22;
			refMatrix.M23	= matrix.M23;
			refMatrix.M24	= matrix.M24;

			refMatrix.M31	= matrix.M31;
			refMatrix.M32	= matrix.M32;
			refMatrix.M33	= matrix.M33;
			refMatrix.M34	= matrix.M34;

			refMatrix.M41	= matrix.M41;
			refMatrix.M42	= matrix.M42;
			refMatrix.M43	= matrix.M43;
			refMatrix.M44	= matrix.M44;
		}
		/// <summary>
		/// Convert XNA matrix to Sunburn matrix
		/// </summary>
		public static void toSunburnMatrix(Microsoft.Xna.Framework.Matrix matrix, ref Matrix outMatrix){
			outMatrix.M11	= matrix.M11;
			outMatrix.M12	= matrix.M12;
			outMatrix.M13	= matrix.M13;
			outMatrix.M14	= matrix.M14;

			outMatrix.M21	= matrix.M21;
			outMatrix.M22	= matrix.M22;
			outMatrix.M23	= matrix.M23;
			outMatrix.M24	= matrix.M24;

			outMatrix.M31	= matrix.M31;
			outMatrix.M32	= matrix.M32;
			outMatrix.M33	= matrix.M33;
			outMatrix.M34	= matrix.M34;

			outMatrix.M41	= matrix.M41;
			outMatrix.M42	= matrix.M42;
			outMatrix.M43	= matrix.M43;
			outMatrix.M44	= matrix.M44;
		}

		//Convert Sunburn Vector3 to XNA vector3
		public static void toXnaVector3(Vector3 vector3, ref Microsoft.Xna.Framework.Vector3 refVector){
			refVector.X = vector3.X;
			refVector.Y = vector3.Y;
			refVector.Z = vector3.Z;
		}

		/// <summary>
		/// Scales NextDouble's [0, 1) onto [minimum, maximum). For example, with 2 and 6, a draw of
		/// 0.25 gives 0.25 * 4 + 2 = 3. If minimum exceeds maximum, the range simply runs
		/// backwards.
		/// </summary>
		public static float rnd(System.Random rnd, float minimum, float maximum){
			return	(float)(rnd.NextDouble() * ( maximum - minimum ) + minimum);
		}
	}
}
