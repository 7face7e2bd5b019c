/*
 * Flat vertex built from a PmxAnalyzableVertex: position, normal, texture coordinate, up to four
 * extra UV sets, edge weight, and bone indices and weights laid out per weight type. Equality
 * covers only position, normal and texture coordinate, so vertices that differ just in skinning or
 * extra UVs compare equal and hash alike.
 */
using System;
using SlimDX;

namespace FaceAndLips
{
    internal struct PmxVertex : IEquatable<PmxVertex>
    {
        public Vector3 Position { get; set; }
        public float Weight0 { get; set; }
        public float Weight1 { get; set; }
        public float Weight2 { get; set; }
        public byte Index0 { get; set; }
        public byte Index1 { get; set; }
        public byte Index2 { get; set; }
        public byte Index3 { get; set; }
        public Vector3 Normal { get; set; }
        public Vector2 TextureCoordinate { get; set; }
        public Vector4 UV1 { get; set; }
        public Vector4 UV2 { get; set; }
        public Vector4 UV3 { get; set; }
        public Vector4 UV4 { get; set; }
        public Vector3 SdefC { get; set; }
        public Vector3 SdefR0 { get; set; }
        public Vector3 SdefR1 { get; set; }
        public float EdgeWeight { get; set; }

        /// <summary>
        /// Chaining to this() zero-fills every backing field first, which lets the property setters
        /// run inside the struct constructor and leaves any member a case doesn't set at zero,
        /// including all bone data for a weight type not listed below.
        /// </summary>
        public PmxVertex(PmxAnalyzableVertex _vertex)
            : this()
        {
            Position = _vertex.Position;
            switch (_vertex.WeightType)
            {
                // One bone at full weight; the other indices stay 0. Every index is cast to byte,
                // so bone indices must fit in 0 to 255.
                case WeightType.BDEF1:
                    Index0 = (byte)_vertex.BoneIndices[0];
                    Weight0 = 1f;
                    Weight1 = 0f;
                    Weight2 = 0f;
                    SdefC = Vector3.Zero;
                    SdefR0 = Vector3.Zero;
                    SdefR1 = Vector3.Zero;
                    break;
                // Only the first weight is read; the second is derived so the two sum to 1, e.g.
                // 0.7 gives 0.3.
                case WeightType.BDEF2:
                    Index0 = (byte)_vertex.BoneIndices[0];
                    Index1 = (byte)_vertex.BoneIndices[1];
                    Weight0 = _vertex.BoneWeights[0];
                    Weight1 = 1f - _vertex.BoneWeights[0];
                    Weight2 = 0f;
                    SdefC = Vector3.Zero;
                    SdefR0 = Vector3.Zero;
                    SdefR1 = Vector3.Zero;
                    break;
                // All four indices are kept but only three weights, since the struct has no field
                // for a fourth.
                case WeightType.BDEF4:
                    Index0 = (byte)_vertex.BoneIndices[0];
                    Index1 = (byte)_vertex.BoneIndices[1];
                    Index2 = (byte)_vertex.BoneIndices[2];
                    Index3 = (byte)_vertex.BoneIndices[3];
                    Weight0 = _vertex.BoneWeights[0];
                    Weight1 = _vertex.BoneWeights[1];
                    Weight2 = _vertex.BoneWeights[2];
                    SdefC = Vector3.Zero;
                    SdefR0 = Vector3.Zero;
                    SdefR1 = Vector3.Zero;
                    break;
                // Weights are derived as in BDEF2; the three SDEF vectors are copied from the
                // source instead of zeroed.
                case WeightType.SDEF:
                    Index0 = (byte)_vertex.BoneIndices[0];
                    Index1 = (byte)_vertex.BoneIndices[1];
                    Weight0 = _vertex.BoneWeights[0];
                    Weight1 = 1f - _vertex.BoneWeights[0];
                    Weight2 = 0f;
                    SdefC = _vertex.SDEF_C;
                    SdefR0 = _vertex.SDEF_R0;
                    SdefR1 = _vertex.SDEF_R1;
                    break;
            }
            Normal = _vertex.Normal;
            TextureCoordinate = _vertex.UV;
            // Copies as many extra UV sets as exist, up to four; with null or fewer entries the
            // rest stay zero, and entries past the fourth are ignored.
            if (_vertex.AddingUV != null)
            {
                if (_vertex.AddingUV.Length > 0)
                {
                    UV1 = _vertex.AddingUV[0];
                }
                if (_vertex.AddingUV.Length > 1)
                {
                    UV2 = _vertex.AddingUV[1];
                }
                if (_vertex.AddingUV.Length > 2)
                {
                    UV3 = _vertex.AddingUV[2];
                }
                if (_vertex.AddingUV.Length > 3)
                {
                    UV4 = _vertex.AddingUV[3];
                }
            }
            EdgeWeight = _vertex.EdgeRate;
        }

        public static bool operator ==(PmxVertex left, PmxVertex right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(PmxVertex left, PmxVertex right)
        {
            return !(left == right);
        }

        /// <summary>
        /// Sums the hashes of the same three fields Equals compares, so equal vertices always hash
        /// equally.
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
            // Only an exact PmxVertex matches; an object of another type returns false rather than
            // reaching the cast.
            if (GetType() != obj.GetType())
            {
                return false;
            }
            return Equals((PmxVertex)obj);
        }

        public bool Equals(PmxVertex other)
        {
            return Position == other.Position && Normal == other.Normal && TextureCoordinate == other.TextureCoordinate;
        }
    }
}
