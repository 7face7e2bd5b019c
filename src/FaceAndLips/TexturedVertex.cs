/*
 * Public vertex value with a position, one float weight, four byte bone indices, a normal and a
 * texture coordinate, all filled at once by its constructor.
 */
using System;
using SlimDX;

namespace FaceAndLips
{
    public struct TexturedVertex : IEquatable<TexturedVertex>
    {
        public Vector3 Position { get; set; }
        public float Weight { get; set; }
        public byte Index0 { get; set; }
        public byte Index1 { get; set; }
        public byte Index2 { get; set; }
        public byte Index3 { get; set; }
        public Vector3 Normal { get; set; }
        public Vector2 TextureCoordinate { get; set; }

        /// <summary>
        /// Chaining to this() zero-fills the backing fields so the auto-property setters may be
        /// used inside the struct constructor.
        /// </summary>
        public TexturedVertex(Vector3 position, float weight, byte idx0, byte idx1, byte idx2, byte idx3, Vector3 normal, Vector2 textureCoordinate)
            : this()
        {
            Position = position;
            Weight = weight;
            Index0 = idx0;
            Index1 = idx1;
            Index2 = idx2;
            Index3 = idx3;
            Normal = normal;
            TextureCoordinate = textureCoordinate;
        }

        public static bool operator ==(TexturedVertex left, TexturedVertex right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(TexturedVertex left, TexturedVertex right)
        {
            return !(left == right);
        }

        /// <summary>
        /// Adds the hashes of the three fields Equals compares, keeping equal vertices on equal
        /// hashes.
        /// </summary>
        public override int GetHashCode()
        {
            return Position.GetHashCode() + Normal.GetHashCode() + TextureCoordinate.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            if (GetType() != obj.GetType())
            {
                return false;
            }
            return Equals((TexturedVertex)obj);
        }

        /// <summary>
        /// Weight and bone indices are ignored, so two vertices with the same position, normal and
        /// UV are equal even if skinned differently.
        /// </summary>
        public bool Equals(TexturedVertex other)
        {
            return Position == other.Position && Normal == other.Normal && TextureCoordinate == other.TextureCoordinate;
        }
    }
}
