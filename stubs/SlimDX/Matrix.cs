// Stand-in for SlimDX's Matrix (row vectors, as Direct3D): the four builders FaceAndLips calls, done by System.Numerics.
using System.Numerics;

namespace SlimDX
{
    public struct Matrix
    {
        private Matrix4x4 value;

        private Matrix(Matrix4x4 m)
        {
            value = m;
        }

        public static Matrix Multiply(Matrix left, Matrix right)
        {
            return new Matrix(left.value * right.value);
        }

        public static Matrix RotationYawPitchRoll(float yaw, float pitch, float roll)
        {
            return new Matrix(Matrix4x4.CreateFromYawPitchRoll(yaw, pitch, roll));
        }

        public static Matrix Translation(Vector3 amount)
        {
            return new Matrix(Matrix4x4.CreateTranslation(amount.X, amount.Y, amount.Z));
        }

        public static Matrix Invert(Matrix matrix)
        {
            Matrix4x4 result;
            Matrix4x4.Invert(matrix.value, out result);
            return new Matrix(result);
        }
    }
}
