/*
 * Describes one rigid body for the physics step: shape, size, placement, mass, damping, friction,
 * collision group bits and dynamics type, plus two matrices derived from the placement. One
 * constructor parses a fixed 83-byte record with a 20-byte name. The other reads two names from
 * the stream, then a bone index whose width the caller gives, then a 61-byte block, and shifts the
 * position to be relative to a bone. Both constructors stop at the first short read and leave
 * later fields at their defaults. Figure or dynamics bytes outside 0 to 2 leave the enum default.
 */
using System.IO;

namespace FaceAndLips
{
    /// <summary>
    /// <para>PMX file class. - Rigid body (date size = -267 + 127 * (number of rigid bodies))</para>
    /// <para>PMXファイルクラス。 - 剛体 (データサイズ = -267 + 127 * (剛体数))</para>
    /// </summary>
    internal sealed class PmxRigidBody
    {
        /// <summary>
        /// <para>Rigid body name.</para>
        /// <para>剛体名。</para>
        /// </summary>
        public string Name;
        /// <summary>
        /// <para>Rigid body name of English.</para>
        /// <para>剛体の英語名。</para>
        /// </summary>
        public string EnglishName;
        /// <summary>
        /// <para>Related bone index.</para>
        /// <para>関連ボーンインデックス。</para>
        /// </summary>
        public int RelatedBoneIndex;
        /// <summary>
        /// <para>Is there a bone flag related?</para>
        /// <para>関連するボーンフラグがあるか？</para>
        /// </summary>
        public bool NoRelatedBone;
        /// <summary>
        /// <para>This rigid body group.</para>
        /// <para>この剛体のグループ。</para>
        /// <para>Binary index number 1 2 4 8 16 32 64 128</para>
        /// </summary>
        public int Group;
        /// <summary>
        /// <para>Non collision group flags.</para>
        /// <para>非衝突グループフラグ。</para>
        /// <para>Binary index number 1 2 4 8 16 32 64 128 256 512 1024 2048 4096 8192 16384 32768</para>
        /// </summary>
        public ushort NonCollisionGroupFlags;
        /// <summary>
        /// <para>Rigid body figure type.</para>
        /// <para>剛体図形の種類。</para>
        /// </summary>
        public RigidFigureType FigureType;
        /// <summary>
        /// <para>Figure size.</para>
        /// <para>図形のサイズ。</para>
        /// </summary>
        public SlimDX.Vector3 Size;
        /// <summary>
        /// <para>Position of the Y axis is up.</para>
        /// <para>位置(Y軸が上)。</para>
        /// </summary>
        public SlimDX.Vector3 Position;
        /// <summary>
        /// <para>Angular.</para>
        /// <para>回転角度。</para>
        /// </summary>
        public SlimDX.Vector3 Angular;
        /// <summary>
        /// <para>Initial transform matrix.</para>
        /// <para>初期状態の行列。</para>
        /// </summary>
        public SlimDX.Matrix InitialTransformMatrix;
        /// <summary>
        /// <para>Bone local position.</para>
        /// <para>ボーンのローカル座標。</para>
        /// </summary>
        public SlimDX.Matrix BoneLocalPosition;
        /// <summary>
        /// <para>Mass.</para>
        /// <para>質量。</para>
        /// </summary>
        public float Mass;
        /// <summary>
        /// <para>Linear damping.</para>
        /// <para>摩擦抵抗力移動。</para>
        /// </summary>
        public float LinearDamping;
        /// <summary>
        /// <para>Angular damping.</para>
        /// <para>摩擦抵抗力回転。</para>
        /// </summary>
        public float AngularDamping;
        /// <summary>
        /// <para>Reflection coefficient.</para>
        /// <para>反射係数。</para>
        /// </summary>
        public float HitFraction;
        /// <summary>
        /// <para>Friction.</para>
        /// <para>摩擦係数。</para>
        /// </summary>
        public float Friction;
        /// <summary>
        /// <para>Rigid body dynamics type.</para>
        /// <para>剛体の物理演算タイプ。</para>
        /// </summary>
        public DynamicsType DynamicsType;
        
        /// <summary>
        /// <para>Constructor.</para>
        /// <para>コンストラクタ。</para>
        /// </summary>
        /// <param name="fs">
        /// <para>File stream of loading.</para>
        /// <para>読み込みのファイルストリーム。</para>
        /// </param>
        public PmxRigidBody(FileStream fs, System.Text.Encoding enc)
        {
            // Layout: name 0–19, bone index 20–21, group 22, non-collision flags 23–24, figure 25,
            // size 26–37, position 38–49, rotation 50–61, five floats 62–81, dynamics 82. That
            // makes 83 bytes in total.
            byte[] buffer = new byte[83];

            // ファイルをバッファに読み込む。
            if (fs.Read(buffer, 0, 83) < 83) { return; }

            // 名前をシフトJISからUTF16に変換する。
            this.Name = PmdFile.GetString(enc, buffer, 0, 20);

            // ボーン インデックス
            this.RelatedBoneIndex = TypeConverter.ByteArrayToInt16(buffer, 20);

            // 剛体グループインデックス / 剛体グループターゲット
            this.Group = buffer[22];
            // The two bytes give sixteen flag bits, one per group, as the field's own remark
            // lists.
            this.NonCollisionGroupFlags = TypeConverter.ByteArrayToUInt16(buffer, 23);

            // 形状
            byte figureType = buffer[25];
            // A byte other than 0, 1 or 2 matches no case. FigureType then keeps its default.
            switch (figureType) {
                case 0:
                    this.FigureType = RigidFigureType.Sphere;
                    break;
                case 1:
                    this.FigureType = RigidFigureType.Box;
                    break;
                case 2:
                    this.FigureType = RigidFigureType.Capsule;
                    break;
            }

            // サイズ
            this.Size = new SlimDX.Vector3(
                        TypeConverter.ByteArrayToSingle(buffer, 26),
                        TypeConverter.ByteArrayToSingle(buffer, 30),
                        TypeConverter.ByteArrayToSingle(buffer, 34));

            // ローカル位置
            this.Position = new SlimDX.Vector3(
                        TypeConverter.ByteArrayToSingle(buffer, 38),
                        TypeConverter.ByteArrayToSingle(buffer, 42),
                        TypeConverter.ByteArrayToSingle(buffer, 46));

            // ローカル回転
            this.Angular = new SlimDX.Vector3(
                        TypeConverter.ByteArrayToSingle(buffer, 50),
                        TypeConverter.ByteArrayToSingle(buffer, 54),
                        TypeConverter.ByteArrayToSingle(buffer, 58));

            // 初期状態の行列を計算する。
            this.InitialTransformMatrix = SlimDX.Matrix.Multiply(
                        SlimDX.Matrix.RotationYawPitchRoll(this.Angular.Y, this.Angular.X, this.Angular.Z),
                        SlimDX.Matrix.Translation(this.Position));

            // ボーンのローカル位置を計算する。
            this.BoneLocalPosition = SlimDX.Matrix.Invert(this.InitialTransformMatrix);

            // 質量、移動減衰、回転減衰、反発力、摩擦力
            this.Mass = TypeConverter.ByteArrayToSingle(buffer, 62);
            // The five physics floats follow mass back to back at 4-byte steps, ending with
            // friction at 78–81.
            this.LinearDamping = TypeConverter.ByteArrayToSingle(buffer, 66);
            this.AngularDamping = TypeConverter.ByteArrayToSingle(buffer, 70);
            this.HitFraction = TypeConverter.ByteArrayToSingle(buffer, 74);
            this.Friction = TypeConverter.ByteArrayToSingle(buffer, 78);

            // 剛体の物理演算
            byte dynamicsType = buffer[82];
            // Unknown dynamics bytes are ignored the same way as unknown figure types.
            switch (dynamicsType) {
                case 0:
                    this.DynamicsType = DynamicsType.Static;
                    break;
                case 1:
                    this.DynamicsType = DynamicsType.Dynamic;
                    break;
                case 2:
                    this.DynamicsType = DynamicsType.StaticDynamic;
                    break;
            }
        }

        /// <summary>
        /// After the fields are parsed, the position is made relative to a bone. If
        /// RelatedBoneIndex is 0 or more, that bone's position is subtracted; if it is negative,
        /// the bone at rootBoneIndex is used instead. Either index must lie inside bones. Example:
        /// a body at (0, 10, 0) tied to a bone at (0, 8, 0) ends up at (0, 2, 0). BoneLocalPosition
        /// is built as Translation(−P) × Inverse(Rotation), which is the inverse of
        /// InitialTransformMatrix = Rotation × Translation(P) without a general matrix inversion.
        /// </summary>
        public PmxRigidBody(FileStream fs, System.Text.Encoding enc, int boneidxsize, PmxBone[] bones, int rootBoneIndex)
        {
            // The 61-byte block holds group 0, flags 1–2, figure 3, size 4–15, position 16–27,
            // rotation 28–39, five floats 40–59 and dynamics 60. The same buffer first receives
            // the bone index.
            byte[] buffer = new byte[61];

            // 名前をシフトJISからUTF16に変換する。
            this.Name = PmxFile.GetString(enc, fs);
            // Unlike the fixed record, each name is read from the stream by PmxFile.GetString, so
            // its length is not fixed here.
            this.EnglishName = PmxFile.GetString(enc, fs);

            // ボーン インデックス
            IndexConverter conv = PmxFile.GetIndexConverter(boneidxsize);
            // On a short read the constructor returns before the block is read. All physics fields
            // keep their zero defaults, and no relocation or matrix step runs.
            if (fs.Read(buffer, 0, boneidxsize) < boneidxsize) { return; }
            // A negative result means no related bone. The relocation step then falls back to the
            // root bone.
            this.RelatedBoneIndex = conv(buffer, 0);

            // ファイルをバッファに読み込む。
            if (fs.Read(buffer, 0, 61) < 61) { return; }

            // 剛体グループインデックス / 剛体グループターゲット
            this.Group = buffer[0];
            // The group byte and the two flag bytes are at the same positions relative to each
            // other as in the 83-byte record, shifted down by 22.
            this.NonCollisionGroupFlags = TypeConverter.ByteArrayToUInt16(buffer, 1);

            // 形状
            byte figureType = buffer[3];
            // As in the fixed-record constructor, an unrecognised shape byte leaves FigureType
            // unset.
            switch (figureType) {
                case 0:
                    this.FigureType = RigidFigureType.Sphere;
                    break;
                case 1:
                    this.FigureType = RigidFigureType.Box;
                    break;
                case 2:
                    this.FigureType = RigidFigureType.Capsule;
                    break;
            }

            // サイズ
            this.Size = new SlimDX.Vector3(
                        TypeConverter.ByteArrayToSingle(buffer, 4),
                        TypeConverter.ByteArrayToSingle(buffer, 8),
                        TypeConverter.ByteArrayToSingle(buffer, 12));

            // ローカル位置
            this.Position = new SlimDX.Vector3(
                        TypeConverter.ByteArrayToSingle(buffer, 16),
                        TypeConverter.ByteArrayToSingle(buffer, 20),
                        TypeConverter.ByteArrayToSingle(buffer, 24));

            // ローカル回転
            this.Angular = new SlimDX.Vector3(
                        TypeConverter.ByteArrayToSingle(buffer, 28),
                        TypeConverter.ByteArrayToSingle(buffer, 32),
                        TypeConverter.ByteArrayToSingle(buffer, 36));

            // PMXでは剛体の中心がボーンに設定されて腿がキモイので、
            // PMDのようなプログラム剛体（骨の先端が剛体の胴体になる）に変換しておく。
            if (0 <= this.RelatedBoneIndex) {
                // 関連付けられていればPMD形式に変更する。
                this.Position = SlimDX.Vector3.Subtract(this.Position, bones[this.RelatedBoneIndex].Position);
            }
            else {
                // 関連付けられてなければPMD形式に変更する。
                this.Position = SlimDX.Vector3.Subtract(this.Position, bones[rootBoneIndex].Position);
            }

            // 初期状態の行列を計算する。
            this.InitialTransformMatrix = SlimDX.Matrix.Multiply(
                        SlimDX.Matrix.RotationYawPitchRoll(this.Angular.Y, this.Angular.X, this.Angular.Z),
                        SlimDX.Matrix.Translation(this.Position));

            // ボーンのローカル位置を計算する。
            this.BoneLocalPosition = SlimDX.Matrix.Multiply(
                        SlimDX.Matrix.Translation(SlimDX.Vector3.Negate(this.Position)),
                        SlimDX.Matrix.Invert(SlimDX.Matrix.RotationYawPitchRoll(this.Angular.Y, this.Angular.X, this.Angular.Z)));

            // 質量、移動減衰、回転減衰、反発力、摩擦力
            this.Mass = TypeConverter.ByteArrayToSingle(buffer, 40);
            // The physics floats are read after the matrices are built; they do not affect either
            // matrix.
            this.LinearDamping = TypeConverter.ByteArrayToSingle(buffer, 44);
            this.AngularDamping = TypeConverter.ByteArrayToSingle(buffer, 48);
            this.HitFraction = TypeConverter.ByteArrayToSingle(buffer, 52);
            this.Friction = TypeConverter.ByteArrayToSingle(buffer, 56);

            // 剛体の物理演算
            byte dynamicsType = buffer[60];
            // Bytes other than 0, 1 or 2 leave DynamicsType at its default.
            switch (dynamicsType) {
                case 0:
                    this.DynamicsType = DynamicsType.Static;
                    break;
                case 1:
                    this.DynamicsType = DynamicsType.Dynamic;
                    break;
                case 2:
                    this.DynamicsType = DynamicsType.StaticDynamic;
                    break;
            }
        }
    }
}
