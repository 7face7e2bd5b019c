using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using SlimDX;
using Xunit;

// WinForms under Mono is not thread-safe: the tests make controls one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace FaceAndLips.Tests
{
    public class ModelTests
    {
        [Fact]
        public void ReadsPmx()
        {
            PmxFile pmx = new PmxFile(ModelFiles.WritePmx());

            Assert.Equal("テスト", pmx.Name);
            Assert.Equal(new[] { 0, 1, 199 }, pmx.Faces);
            Assert.Equal(WeightType.SDEF, pmx.Vertices[2].WeightType);
            Assert.Equal(new[] { 1, 0 }, pmx.Vertices[2].BoneIndices);
            Assert.Equal(3f, pmx.Vertices[2].SDEF_R1.Z);
            Assert.Equal(4f, pmx.Vertices[0].AddingUV[0].W);

            PmxMaterial mat = pmx.Materials[0];
            Assert.Equal(0.9f, mat.Diffuse.Alpha);
            Assert.Equal(7f, mat.SpecularPower);
            Assert.True(mat.DrawBothFace && mat.DrawEdge && !mat.DrawSelfShadow);
            Assert.Equal("tex.png", pmx.TexturePathes[mat.TextureIndex]);
            Assert.Equal("sph.spa", pmx.TexturePathes[mat.SphereTextureIndex]);
            Assert.Equal(SphereType.Adding, mat.SphereMode);
            Assert.True(mat.CommonToon);
            Assert.Equal(3, mat.ToonIndex);
            Assert.Equal("memo", mat.Memo);

            PmxBone ik = pmx.Bones[1];
            Assert.Equal(-1, pmx.Bones[0].Parent);
            Assert.Equal(BoneLinkDisplayType.BoneIndex, ik.LinkDisplayType);
            Assert.Equal(40, ik.IK.LoopCount);
            Assert.True(ik.IK.Links[0].Restrict);
            Assert.Equal(-3f, ik.IK.Links[0].Lower.Z);

            Assert.Equal(new[] { MorphType.Vertex, MorphType.UV, MorphType.Bone, MorphType.Group, MorphType.Material }, pmx.Morphs.Select(m => m.MorphType).ToArray());
            Assert.Equal(new[] { PanelType.Mouse, PanelType.Eyes, PanelType.Brow, PanelType.Etc, PanelType.Etc }, pmx.Morphs.Select(m => m.PanelType).ToArray());
            Assert.Equal(1f, pmx.Morphs[0].Offsets[0].Position.Y);
            Assert.Equal(0.4f, pmx.Morphs[1].Offsets[0].UV.W);
            Assert.Equal(199, pmx.Morphs[1].Offsets[0].Index);
            Assert.Equal(1, pmx.Morphs[2].Offsets[0].Index);
            Assert.Equal(1f, pmx.Morphs[2].Offsets[0].Rotation.W);
            Assert.Equal(0.5f, pmx.Morphs[3].Offsets[0].MorphRate);
            Assert.Equal(MaterialMorphType.Adding, ((PmxMaterialMorphOffset)pmx.Morphs[4].Offsets[0]).CalcType);

            Assert.Equal(DisplayFrameItemType.Morph, pmx.DisplayFrames[0].Items[1].Type);
            PmxRigidBody body = pmx.RigidBodies[0];
            Assert.Equal(RigidFigureType.Box, body.FigureType);
            Assert.Equal(2f, body.Position.Y);
            Assert.Equal(1.5f, body.Mass);
            Assert.Equal(DynamicsType.Dynamic, body.DynamicsType);
            // the bone-local matrix undoes the initial one
            Assert.Equal(new float[] { 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1 },
                Elements(Matrix.Multiply(body.BoneLocalPosition, body.InitialTransformMatrix)).Select(e => (float)Math.Round(e, 4)));
        }

        // The elements of a matrix of the SlimDX stand-in, row by row.
        private static float[] Elements(Matrix m)
        {
            object value = typeof(Matrix).GetField("value", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(m);
            return value.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance).Select(f => (float)f.GetValue(value)).ToArray();
        }

        [Fact]
        public void ReadsPmd()
        {
            PmdFile pmd = new PmdFile(ModelFiles.WritePmd());

            Assert.Equal("テスト", pmd.Name);
            Assert.Equal("Test", pmd.EnglishName);
            Assert.Equal(0.8f, pmd.Vertices[0].BoneWeights[0]);
            Assert.Equal(0f, pmd.Vertices[1].EdgeRate);

            PmxMaterial mat = pmd.Materials[0];
            Assert.Equal(0.9f, mat.Diffuse.Alpha);
            Assert.Equal("tex.bmp", pmd.TexturePathes[mat.TextureIndex]);
            Assert.Equal("sph.sph", pmd.TexturePathes[mat.SphereTextureIndex]);
            Assert.Equal(SphereType.Multiple, mat.SphereMode);

            Assert.Equal("足IK", pmd.Bones[1].Name);
            Assert.Equal("leg IK", pmd.Bones[1].EnglishName);
            Assert.Equal(-1, pmd.Bones[0].Parent);
            Assert.Equal(40, pmd.Bones[1].IK.LoopCount);
            Assert.Equal(0, pmd.Bones[1].IK.Links[0].LinkBoneIndex);

            Assert.Equal(new[] { PanelType.Base, PanelType.Mouse, PanelType.Eyes }, pmd.Morphs.Select(m => m.PanelType).ToArray());
            Assert.Equal(new[] { null, "a", "blink" }, pmd.Morphs.Select(m => m.EnglishName).ToArray());
            Assert.Equal(2, pmd.Morphs[0].Offsets.Length);
            Assert.Equal(-1f, pmd.Morphs[2].Offsets[0].Position.Y);

            Assert.Equal("体幹", pmd.DisplayFrames[0].Name);
            Assert.Equal("Body", pmd.DisplayFrames[0].EnglishName);
            Assert.Equal(DisplayFrameItemType.Bone, pmd.DisplayFrames[0].Items[0].Type);
            Assert.Equal("toon10.bmp", pmd.ToonFileNames[9]);
            Assert.Equal("剛体", pmd.RigidBodies[0].Name);
            Assert.Equal(RigidFigureType.Box, pmd.RigidBodies[0].FigureType);
            Assert.Equal(1.5f, pmd.RigidBodies[0].Mass);
        }

        [Fact]
        public void OpeningAModelListsItsMorphButtons()
        {
            using (MainForm form = new MainForm())
            {
                form.OpenModel(ModelFiles.WritePmd());
                Assert.Equal(new[] { "あ", "まばたき" }, Buttons(form).Select(b => b.ItemName));

                // a bad file keeps the list
                string bad = ModelFiles.TempPath(".pmx");
                File.WriteAllText(bad, "not a model");
                Assert.Throws<InvalidDataException>(() => form.OpenModel(bad));
                Assert.Equal(2, Buttons(form).Count());
            }
        }

        private static IEnumerable<TrackItemButton> Buttons(Control control)
        {
            return Find<TrackItemButton>(control);
        }

        internal static IEnumerable<T> Find<T>(Control control) where T : Control
        {
            return control.Controls.Cast<Control>().SelectMany(c => (c as T) != null ? new[] { (T)c } : Find<T>(c));
        }

        [Fact]
        public void CutShortModelsFail()
        {
            foreach (string path in new[] { ModelFiles.WritePmx(), ModelFiles.WritePmd() })
            {
                byte[] bytes = File.ReadAllBytes(path);
                File.WriteAllBytes(path, bytes.Take(bytes.Length / 2).ToArray());
                Exception ex = Record.Exception(() => new RenderPanel().LoadModel(path));
                Assert.True(ex is IOException || ex is InvalidDataException, ex?.ToString());
            }
        }

        [Fact]
        public void StringDecoderDecodes()
        {
            Assert.Equal("A", StringDecoder.Decode("~"));
            Assert.Equal("あ", StringDecoder.Decode("Ü¾½"));
            Assert.Equal("Eyes", StringDecoder.Decode("zFZL"));
            Assert.Equal(".spa", StringDecoder.Decode("\u0011LO^"));
        }

        [Fact]
        public void PmxVertexTakesEachWeightType()
        {
            PmxAnalyzableVertex v = new PmxFile(ModelFiles.WritePmx()).Vertices[0];
            Func<WeightType, int[], float[], PmxVertex> make = (type, bones, weights) =>
            {
                v.WeightType = type;
                v.BoneIndices = bones;
                v.BoneWeights = weights;
                v.SDEF_C = new Vector3(1, 2, 3);
                return new PmxVertex(v);
            };

            PmxVertex bdef1 = make(WeightType.BDEF1, new[] { 3 }, new float[0]);
            Assert.Equal(3, bdef1.Index0);
            Assert.Equal(1f, bdef1.Weight0);
            PmxVertex bdef2 = make(WeightType.BDEF2, new[] { 1, 2 }, new[] { 0.25f });
            Assert.Equal(0.75f, bdef2.Weight1);
            Assert.Equal(Vector3.Zero, bdef2.SdefC);
            PmxVertex bdef4 = make(WeightType.BDEF4, new[] { 1, 2, 3, 4 }, new[] { 0.1f, 0.2f, 0.3f, 0.4f });
            Assert.Equal(4, bdef4.Index3);
            Assert.Equal(0.3f, bdef4.Weight2);
            PmxVertex sdef = make(WeightType.SDEF, new[] { 1, 2 }, new[] { 0.5f });
            Assert.Equal(new Vector3(1, 2, 3), sdef.SdefC);
            Assert.Equal(0.5f, sdef.Weight1);
        }

        [Fact]
        public void MorphBaseTakesTheMorphedVertices()
        {
            PmxFile pmx = new PmxFile(ModelFiles.WritePmx());
            PmxMorphBase morphBase = new PmxMorphBase(pmx.Morphs[0], pmx.Vertices);

            Assert.Equal(new[] { 1 }, morphBase.Vertices.Keys);
            Assert.Equal(new Vector3(3, 4, 5), morphBase[1].Position);
            Assert.Equal(0.75f, morphBase[1].UV.Y);

            // offsets past the vertices are left out
            Assert.Empty(new PmxMorphBase(pmx.Morphs[0], new PmxAnalyzableVertex[1]).Vertices);
        }

        [Fact]
        public void MaterialMorphAddsAndMultiplies()
        {
            PmxMaterialMorphOffset morph = (PmxMaterialMorphOffset)new PmxFile(ModelFiles.WritePmx()).Morphs[4].Offsets[0];

            PmxMaterialMorphOffset added = new PmxMaterialMorphOffset();
            added.Zero();
            added.Add(morph, 0.5f);
            Assert.Equal(0.1f, added.Diffuse.Red, 5);
            Assert.Equal(0.25f, added.Diffuse.Alpha, 5);
            Assert.Equal(2f, added.SpecularPower, 5);

            PmxMaterialMorphOffset multiplied = new PmxMaterialMorphOffset();
            multiplied.One();
            multiplied.Multiple(morph, 0.5f);
            Assert.Equal(0.6f, multiplied.Diffuse.Red, 5);
            Assert.Equal(2.5f, multiplied.SpecularPower, 5);
            Assert.Equal(1f, multiplied.Specular.Green, 5);

            Assert.Equal(MaterialMorphType.Adding, ((PmxMaterialMorphOffset)morph.Clone()).CalcType);
        }

        [Fact]
        public void MotionFramesSortByFrameThenName()
        {
            List<MotionFrameData> frames = new List<MotionFrameData>
            {
                new MotionFrameData("b", 2, Vector3.Zero, Quaternion.Identity),
                new MotionFrameData("c", 1, Vector3.Zero, Quaternion.Identity),
                new MotionFrameData("a", 2, Vector3.Zero, Quaternion.Identity),
            };
            frames.Sort(new MotionFrameDataComparer());
            Assert.Equal(new[] { "c", "a", "b" }, frames.Select(f => f.boneName));
        }

        [Fact]
        public void ButtonCaptionFollowsTheCulture()
        {
            CultureInfo old = Thread.CurrentThread.CurrentCulture;
            try
            {
                Thread.CurrentThread.CurrentCulture = new CultureInfo("ja-JP");
                Assert.Equal("あ", new TrackItemButton("あ", "a").Text);
                Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
                Assert.Equal("a", new TrackItemButton("あ", "a").Text);
                Assert.Equal("あ", new TrackItemButton("あ", "").Text);
                TrackItemButton button = new TrackItemButton("あ", "a");
                button.Text = "x";
                Assert.Equal("x", button.Text);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = old;
            }
        }
    }
}
