/*
 * Holds one material morph entry: the index of the target material, a calculation type and nine
 * colour or scalar factors, read from a file stream or created empty. Entries are combined by
 * first calling Zero or One, which set every factor to the neutral value for Add or Multiple, and
 * then folding in other entries with Add or Multiple, each scaled by a weight. Clone gives an
 * independent copy because every factor is a struct. All setters are protected, so outside code
 * can change the factors only through these methods.
 */
using System.IO;

using SlimDX;

namespace FaceAndLips
{
    /// <summary>
    /// <para>PMX file class. - Material morph offset (exist by number of morphs)</para>
    /// <para>PMXファイルクラス。 - 材質モーフオフセット (モーフ数だけ存在)</para>
    /// </summary>
    internal sealed class PmxMaterialMorphOffset : PmxMorphOffset
    {
        #region Constructor and destructor.

        /// <summary>
        /// <para>Constructor.</para>
        /// <para>コンストラクタ。</para>
        /// </summary>
        public PmxMaterialMorphOffset()
        {
        }

        /// <summary>
        /// <para>Constructor.</para>
        /// <para>コンストラクタ。</para>
        /// </summary>
        /// <param name="fs">
        /// <para>File stream of loading.</para>
        /// <para>読み込みのファイルストリーム。</para>
        /// </param>
        /// <param name="materialidxsize">
        /// <para>Material index size.</para>
        /// <para>材質インデックスサイズ。</para>
        /// </param>
        public PmxMaterialMorphOffset(FileStream fs, int materialidxsize)
        {
            // The buffer is sized for the 113-byte body: one type byte followed by 28 four-byte
            // floats (4 diffuse, 3 specular, 1 specular power, 3 ambient, 4 edge colour, 1 edge
            // size, then 4 each for texture, sphere and toon). It also holds the shorter index
            // read first.
            byte[] buffer = new byte[113];

            // The caller supplies the index width and GetIndexConverter returns a decoder for it.
            // The index is taken from the start of the buffer before the 113-byte body overwrites
            // the buffer.
            IndexConverter conv = PmxFile.GetIndexConverter(materialidxsize);
            // On a short read the constructor returns with every field at its default, and the
            // stream is left wherever the partial read stopped.
            if (fs.Read(buffer, 0, materialidxsize) < materialidxsize) { return; }
            this.Index = conv(buffer, 0);
            // Position and Value are given neutral values before the body is read. An entry cut
            // short after its index therefore carries a zero offset and an identity rotation
            // instead of an all-zero quaternion.
            this.Position = Vector3.Zero;
            this.Value = Quaternion.Identity;

            // If fewer than 113 bytes remain, every factor keeps its all-zero struct default and
            // CalcType keeps the enum default.
            if (fs.Read(buffer, 0, 113) < 113) { return; }

            // Byte 0 chooses how the factors are applied: 0 means multiply and 1 means add. Any
            // other value falls back to Multiple instead of failing.
            switch (buffer[0]) {
            case 0:
                this.CalcType = MaterialMorphType.Multiple;
                break;
            case 1:
                this.CalcType = MaterialMorphType.Adding;
                break;
            default:
                this.CalcType = MaterialMorphType.Multiple;
                break;
            }

            // SlimDX's Color4 constructor takes alpha first, but the file stores red, green, blue,
            // alpha. That is why the float at offset 13 becomes alpha and the floats at 1, 5 and 9
            // become red, green and blue.
            this.Diffuse = new Color4(
                        TypeConverter.ByteArrayToSingle(buffer, 13),
                        TypeConverter.ByteArrayToSingle(buffer, 1),
                        TypeConverter.ByteArrayToSingle(buffer, 5),
                        TypeConverter.ByteArrayToSingle(buffer, 9));
            // Specular has no alpha, so the three floats at 17, 21 and 25 map straight onto
            // Color3's red, green, blue order.
            this.Specular = new Color3(
                        TypeConverter.ByteArrayToSingle(buffer, 17),
                        TypeConverter.ByteArrayToSingle(buffer, 21),
                        TypeConverter.ByteArrayToSingle(buffer, 25));
            // The single specular power float sits between specular and ambient, at offset 29.
            this.SpecularPower = TypeConverter.ByteArrayToSingle(buffer, 29);
            // Ambient also lacks alpha and reads offsets 33, 37 and 41 in order.
            this.Ambient = new Color3(
                        TypeConverter.ByteArrayToSingle(buffer, 33),
                        TypeConverter.ByteArrayToSingle(buffer, 37),
                        TypeConverter.ByteArrayToSingle(buffer, 41));
            // Alpha is passed first again: offsets 45, 49 and 53 are red, green and blue, and 57
            // is alpha.
            this.EdgeColor = new Color4(
                        TypeConverter.ByteArrayToSingle(buffer, 57),
                        TypeConverter.ByteArrayToSingle(buffer, 45),
                        TypeConverter.ByteArrayToSingle(buffer, 49),
                        TypeConverter.ByteArrayToSingle(buffer, 53));
            // Edge size is one float at 61, just before the three texture factor blocks.
            this.EdgeSize = TypeConverter.ByteArrayToSingle(buffer, 61);
            // Same alpha-first reordering: 65, 69 and 73 become Red, Green and Blue, and 77
            // becomes Alpha.
            this.TexturePower = new Color4(
                        TypeConverter.ByteArrayToSingle(buffer, 77),
                        TypeConverter.ByteArrayToSingle(buffer, 65),
                        TypeConverter.ByteArrayToSingle(buffer, 69),
                        TypeConverter.ByteArrayToSingle(buffer, 73));
            // The sphere factors occupy offsets 81 to 96, again with the last float (93) passed as
            // alpha.
            this.SphereTexturePower = new Color4(
                        TypeConverter.ByteArrayToSingle(buffer, 93),
                        TypeConverter.ByteArrayToSingle(buffer, 81),
                        TypeConverter.ByteArrayToSingle(buffer, 85),
                        TypeConverter.ByteArrayToSingle(buffer, 89));
            // The toon factors end at offset 112, the last byte of the 113-byte buffer. The float
            // at 109 becomes alpha.
            this.ToonTexturePower = new Color4(
                        TypeConverter.ByteArrayToSingle(buffer, 109),
                        TypeConverter.ByteArrayToSingle(buffer, 97),
                        TypeConverter.ByteArrayToSingle(buffer, 101),
                        TypeConverter.ByteArrayToSingle(buffer, 105));
        }

        #endregion

        #region Duplicating, zero, one, add and multiple instances.

        /// <summary>
        /// <para>Instance duplication.</para>
        /// <para>インスタンスの複製。</para>
        /// </summary>
        /// <returns>
        /// <para>Copy destination instance.</para>
        /// <para>複製先のインスタンス。</para>
        /// </returns>
        public override PmxMorphOffset Clone()
        {
            // The parameterless constructor creates the copy so nothing is read from a stream.
            // Every field is then copied, including the base Index, Position and Value. Because
            // all factors are structs, a later Add or Multiple on either instance leaves the other
            // unchanged.
            PmxMaterialMorphOffset morph = new PmxMaterialMorphOffset();
            morph.Index = this.Index;
            morph.Position = this.Position;
            morph.Value = this.Value;
            // CalcType is copied too, so a clone keeps the addressing mode of its source.
            morph.CalcType = this.CalcType;
            morph.Diffuse = this.Diffuse;
            morph.Specular = this.Specular;
            morph.SpecularPower = this.SpecularPower;
            morph.Ambient = this.Ambient;
            morph.EdgeColor = this.EdgeColor;
            morph.EdgeSize = this.EdgeSize;
            morph.TexturePower = this.TexturePower;
            morph.SphereTexturePower = this.SphereTexturePower;
            morph.ToonTexturePower = this.ToonTexturePower;

            return morph;
        }

        /// <summary>
        /// <para>All the zero values.</para>
        /// <para>全ての物をゼロ値にする。</para>
        /// </summary>
        public void Zero()
        {
            // This is the neutral start for Add: calling Add on a zeroed entry with weight w
            // leaves exactly w times the other entry's factors. CalcType, Index, Position and
            // Value are not touched.
            this.Diffuse = new Color4(0f, 0f, 0f, 0f);
            this.Specular = new Color3(0f ,0f, 0f);
            this.SpecularPower = 0.0f;
            this.Ambient = new Color3(0f, 0f, 0f);
            this.EdgeColor = new Color4(0f, 0f, 0f, 0f);
            this.EdgeSize = 0.0f;
            this.TexturePower = new Color4(0f, 0f, 0f, 0f);
            this.SphereTexturePower = new Color4(0f, 0f, 0f, 0f);
            this.ToonTexturePower = new Color4(0f, 0f, 0f, 0f);
        }

        /// <summary>
        /// <para>All of the one values.</para>
        /// <para>全ての物を１値。</para>
        /// </summary>
        public void One()
        {
            // This is the neutral start for Multiple. With weight 1, Multiple on an all-ones entry
            // yields the other entry's factors; with weight 0 it leaves every factor at 1.
            this.Diffuse = new Color4(1f, 1f, 1f, 1f);
            this.Specular = new Color3(1f ,1f, 1f);
            this.SpecularPower = 1.0f;
            this.Ambient = new Color3(1f, 1f, 1f);
            this.EdgeColor = new Color4(1f, 1f, 1f, 1f);
            this.EdgeSize = 1.0f;
            this.TexturePower = new Color4(1f, 1f, 1f, 1f);
            this.SphereTexturePower = new Color4(1f, 1f, 1f, 1f);
            this.ToonTexturePower = new Color4(1f, 1f, 1f, 1f);
        }

        /// <summary>
        /// <para>Addition.</para>
        /// <para>加算する。</para>
        /// </summary>
        /// <param name="materialMorph">
        /// <para>Additional material morph offset value.</para>
        /// <para>加算される材質モーフオフセット値。</para>
        /// </param>
        /// <param name="weight">
        /// <para>Material morph value.</para>
        /// <para>材質モーフ値。</para>
        /// </param>
        public void Add(PmxMaterialMorphOffset materialMorph, float weight)
        {
            // Each factor becomes this + other × weight, component by component, alpha included.
            // For example, EdgeSize 1.0 plus another EdgeSize of 0.4 at weight 0.5 gives 1.2. A
            // negative weight subtracts instead.
            this.Diffuse = Color4.Add(
                        this.Diffuse,
                        Color4.Scale(materialMorph.Diffuse, weight));
            // Color3 channels are combined one by one with the same formula that Color4.Add and
            // Color4.Scale apply to Color4.
            this.Specular = new Color3(
                        this.Specular.Red + materialMorph.Specular.Red * weight,
                        this.Specular.Green + materialMorph.Specular.Green * weight,
                        this.Specular.Blue + materialMorph.Specular.Blue * weight);
            // Scalars follow the same rule. For example, specular power 5 plus 10 at weight 0.3
            // gives 8.
            this.SpecularPower += materialMorph.SpecularPower * weight;
            this.Ambient = new Color3(
                        this.Ambient.Red + materialMorph.Ambient.Red * weight,
                        this.Ambient.Green + materialMorph.Ambient.Green * weight,
                        this.Ambient.Blue + materialMorph.Ambient.Blue * weight);
            this.EdgeColor = Color4.Add(
                        this.EdgeColor,
                        Color4.Scale(materialMorph.EdgeColor, weight));
            this.EdgeSize += materialMorph.EdgeSize * weight;
            this.TexturePower = Color4.Add(
                        this.TexturePower,
                        Color4.Scale(materialMorph.TexturePower, weight));
            this.SphereTexturePower = Color4.Add(
                        this.SphereTexturePower,
                        Color4.Scale(materialMorph.SphereTexturePower, weight));
            this.ToonTexturePower = Color4.Add(
                        this.ToonTexturePower,
                        Color4.Scale(materialMorph.ToonTexturePower, weight));
        }

        /// <summary>
        /// <para>Multiple.</para>
        /// <para>乗算する。</para>
        /// </summary>
        /// <param name="materialMorph">
        /// <para>Multipliered material morph offset value.</para>
        /// <para>乗じられる材質モーフオフセット値。</para>
        /// </param>
        /// <param name="weight">
        /// <para>Material morph value.</para>
        /// <para>材質モーフ値。</para>
        /// </param>
        public void Multiple(PmxMaterialMorphOffset materialMorph, float weight)
        {
            // Each factor is multiplied by 1 − (1 − other) × weight, which moves linearly from 1
            // at weight 0 to the other entry's value at weight 1. Example: diffuse red 0.8, other
            // red 0.5, weight 0.5 gives a factor of 1 − 0.5 × 0.5 = 0.75, so the result is 0.6.
            // Color4.Modulate multiplies per component, so alpha is blended like the colour
            // channels.
            this.Diffuse = Color4.Modulate(
                        this.Diffuse,
                        Color4.Subtract(
                            new Color4(1f, 1f, 1f, 1f),
                            Color4.Modulate(
                                Color4.Subtract(
                                    new Color4(1f, 1f, 1f, 1f),
                                    materialMorph.Diffuse),
                                new Color4(weight, weight, weight, weight))));
            // Specular and ambient apply the same blend per channel with plain float arithmetic,
            // because Color3 is handled without the Color4 helpers.
            this.Specular = new Color3(
                        this.Specular.Red * (1.0f - (1.0f - materialMorph.Specular.Red) * weight),
                        this.Specular.Green * (1.0f - (1.0f - materialMorph.Specular.Green) * weight),
                        this.Specular.Blue * (1.0f - (1.0f - materialMorph.Specular.Blue) * weight));
            // Factors above 1 enlarge the value. For example, specular power 20 with other 2 at
            // weight 1 gives a factor of 2, so the result is 40.
            this.SpecularPower *= (1.0f - (1.0f - materialMorph.SpecularPower) * weight);
            this.Ambient = new Color3(
                        this.Ambient.Red * (1.0f - (1.0f - materialMorph.Ambient.Red) * weight),
                        this.Ambient.Green * (1.0f - (1.0f - materialMorph.Ambient.Green) * weight),
                        this.Ambient.Blue * (1.0f - (1.0f - materialMorph.Ambient.Blue) * weight));
            this.EdgeColor = Color4.Modulate(
                        this.EdgeColor,
                        Color4.Subtract(
                            new Color4(1f, 1f, 1f, 1f),
                            Color4.Modulate(
                                Color4.Subtract(
                                    new Color4(1f, 1f, 1f, 1f),
                                    materialMorph.EdgeColor),
                                new Color4(weight, weight, weight, weight))));
            // An other EdgeSize of 0 at weight 1 gives a factor of 0, so the result is 0 whatever
            // the starting size.
            this.EdgeSize *= (1.0f - (1.0f - materialMorph.EdgeSize) * weight);
            // The texture, sphere and toon factors use the identical blend on all four channels,
            // even though their documented channel meanings differ from colour.
            this.TexturePower = Color4.Modulate(
                        this.TexturePower,
                        Color4.Subtract(
                            new Color4(1f, 1f, 1f, 1f),
                            Color4.Modulate(
                                Color4.Subtract(
                                    new Color4(1f, 1f, 1f, 1f),
                                    materialMorph.TexturePower),
                                new Color4(weight, weight, weight, weight))));
            this.SphereTexturePower = Color4.Modulate(
                        this.SphereTexturePower,
                        Color4.Subtract(
                            new Color4(1f, 1f, 1f, 1f),
                            Color4.Modulate(
                                Color4.Subtract(
                                    new Color4(1f, 1f, 1f, 1f),
                                    materialMorph.SphereTexturePower),
                                new Color4(weight, weight, weight, weight))));
            this.ToonTexturePower = Color4.Modulate(
                        this.ToonTexturePower,
                        Color4.Subtract(
                            new Color4(1f, 1f, 1f, 1f),
                            Color4.Modulate(
                                Color4.Subtract(
                                    new Color4(1f, 1f, 1f, 1f),
                                    materialMorph.ToonTexturePower),
                                new Color4(weight, weight, weight, weight))));
        }

        #endregion

        #region Properties.

        /// <summary>
        /// <para>Calculation method.</para>
        /// <para>計算方法。</para>
        /// </summary>
        public MaterialMorphType CalcType
        {
            // Add and Multiple do not read this value. The caller must pick the method that
            // matches it.
            get { return this.calcType; }
            protected set { this.calcType = value; }
        }
        private MaterialMorphType calcType;

        /// <summary>
        /// <para>Material diffuse.</para>
        /// <para>材質拡散光。</para>
        /// </summary>
        public Color4 Diffuse
        {
            get { return this.diffuse; }
            protected set { this.diffuse = value; }
        }
        private Color4 diffuse;

        /// <summary>
        /// <para>Material specular.</para>
        /// <para>材質反射光。</para>
        /// </summary>
        public Color3 Specular
        {
            get { return this.specular; }
            protected set { this.specular = value; }
        }
        private Color3 specular;

        /// <summary>
        /// <para>Material specular level.</para>
        /// <para>材質反射レベル。</para>
        /// </summary>
        public float SpecularPower
        {
            get { return this.specularPower; }
            protected set { this.specularPower = value; }
        }
        private float specularPower;

        /// <summary>
        /// <para>Material ambient.</para>
        /// <para>材質環境光。</para>
        /// </summary>
        public Color3 Ambient
        {
            get { return this.ambient; }
            protected set { this.ambient = value; }
        }
        private Color3 ambient;

        /// <summary>
        /// <para>Material edge color.</para>
        /// <para>材質エッジ色。</para>
        /// </summary>
        public Color4 EdgeColor
        {
            get { return this.edgeColor; }
            protected set { this.edgeColor = value; }
        }
        private Color4 edgeColor;

        /// <summary>
        /// <para>Material edge size.</para>
        /// <para>材質エッジサイズ。</para>
        /// </summary>
        public float EdgeSize
        {
            get { return this.edgeSize; }
            protected set { this.edgeSize = value; }
        }
        private float edgeSize;

        /// <summary>
        /// <para>Material texture power.</para>
        /// <para>テクスチャ係数。</para>
        /// <para>"TexturePower.Red" is not texture power but texture size.</para>
        /// <para>"TexturePower.Green" is not texture wrap but texture offset.</para>
        /// <para>"TexturePower.Blue" is not texture power but texture clamp.</para>
        /// <para>※ TexturePower.Red はテクスチャパワーではなくテクスチャのサイズ。</para>
        /// <para>※ TexturePower.Green はテクスチャパワーではなくテクスチャのラップ。</para>
        /// <para>※ TexturePower.Blue はテクスチャパワーではなくテクスチャのオフセット。</para>
        /// </summary>
        public Color4 TexturePower
        {
            // Add and Multiple treat these channels exactly like colour channels, whatever they
            // stand for.
            get { return this.texturePower; }
            protected set { this.texturePower = value; }
        }
        private Color4 texturePower;

        /// <summary>
        /// <para>Material sphere texture power.</para>
        /// <para>スフィアテクスチャ係数。</para>
        /// <para>"SpherePower.Red" is not texture power but texture size.</para>
        /// <para>"SpherePower.Green" is not texture wrap but texture offset.</para>
        /// <para>"SpherePower.Blue" is not texture power but texture clamp.</para>
        /// <para>※ SpherePower.Red はテクスチャパワーではなくテクスチャのサイズ。</para>
        /// <para>※ SpherePower.Green はテクスチャパワーではなくテクスチャのラップ。</para>
        /// <para>※ SpherePower.Blue はテクスチャパワーではなくテクスチャのオフセット。</para>
        /// </summary>
        public Color4 SphereTexturePower
        {
            get { return this.sphereTexturePower; }
            protected set { this.sphereTexturePower = value; }
        }
        private Color4 sphereTexturePower;

        /// <summary>
        /// <para>Material toon texture power.</para>
        /// <para>トゥーンテクスチャ係数。</para>
        /// <para>"ToonPower.Red" is not texture power but texture size.</para>
        /// <para>"ToonPower.Green" is not texture wrap but texture offset.</para>
        /// <para>"ToonPower.Blue" is not texture power but texture clamp.</para>
        /// <para>※ ToonPower.Red はテクスチャパワーではなくテクスチャのサイズ。</para>
        /// <para>※ ToonPower.Green はテクスチャパワーではなくテクスチャのラップ。</para>
        /// <para>※ ToonPower.Blue はテクスチャパワーではなくテクスチャのオフセット。</para>
        /// </summary>
        public Color4 ToonTexturePower
        {
            get { return this.toonTexturePower; }
            protected set { this.toonTexturePower = value; }
        }
        private Color4 toonTexturePower;

        #endregion
    }
}
