/*
 * Reads material, bone, IK and morph records from a FileStream into field-holding classes. Each
 * record class has a constructor for a fixed-size record layout and a "PMX用" constructor whose
 * index widths are passed in by the caller. All constructors read in sequence from the shared
 * stream position, so records must be built in file order. A short read makes a constructor return
 * at once, which leaves the later fields at their defaults and the stream wherever the read
 * stopped. PmxMorphBase then turns one morph's offsets into copies of the targeted vertices keyed
 * by vertex index, and PmxMorphOffset is the abstract base those offsets share.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Forms;

using SlimDX;

namespace FaceAndLips
{
    // マテリアル項目
    internal sealed class PmxMaterial
    {
        #region---------- Field

        /// <summary>
        /// Decoded once at type initialization. S_SPHERE_EXT_HEAD is compared with two characters
        /// near the end of a texture name to pick sphere textures, and the other two are compared
        /// with the whole Path.GetExtension result to choose the sphere mode.
        /// </summary>
        private static readonly string              S_SPHERE_EXT_HEAD               = StringDecoder.Decode( "LO" );
        private static readonly string              S_SHORT_EXT_ADD_SPHERE          = StringDecoder.Decode( "\u0011LO^" );
        private static readonly string              S_SHORT_EXT_MULTIPLE_SPHERE     = StringDecoder.Decode( "\u0011LOW" );

        public string                               Name;                               // マテリアル名
        public string                               EnglishName;                        // 英語名
        public Color4                               Diffuse;                            // 拡散色
        public Color3                               Specular;                           // 反射色
        public float                                SpecularPower;                      // 鏡面強度
        public Color3                               Ambient;                            // 環境色
        public Color3                               Emissive;                           // 自己発光色
        /// <summary>
        /// Both constructors set these before any read, to Zero() and One(), so they hold their
        /// fixed values even when a read fails and the constructor returns early.
        /// </summary>
        public PmxMaterialMorphOffset               AddingMorph, MultipleMorph;         // モーフオフセット
        public bool                                 DrawBothFace;                       // [フラグ]両面表示
        public bool                                 DrawGroundShadow;                   // [フラグ]地面影描画
        public bool                                 DrawSelfShadowMap;                  // [フラグ]セルフシャドウマップ描画
        public bool                                 DrawSelfShadow;                     // [フラグ]セルフシャドウ描画
        public bool                                 DrawEdge;                           // [フラグ]エッジ描画
        public Color4                               EdgeColor;                          // エッジ色
        public float                                EdgeSize;                           // エッジサイズ
        /// <summary>
        /// In the fixed-layout constructor -1 means no texture. In the PMX constructor the value is
        /// whatever the index converter returns.
        /// </summary>
        public int                                  TextureIndex;                       // テクスチャインデックス
        public int                                  SphereTextureIndex;                 // スフィアインデックス
        public SphereType                           SphereMode;                         // スフィアモード
        public bool                                 CommonToon;                         // [フラグ]共通Toon
        public int                                  ToonIndex;                          // ToonIndex
        public string                               Memo;                               // メモ
        public int                                  FaceCount;                          // 材質に対応する面(頂点)数(必ず3の倍数になる)

        #endregion
        #region---------- Method

        // コンストラクタ
        public PmxMaterial( FileStream fs, Encoding enc, List<string> texturePathes )
        {
            // 3Dエディタではマテリアルモーフ無しで使用するため固定値を設定
            this.AddingMorph    = new PmxMaterialMorphOffset();
            this.AddingMorph.Zero();
            this.MultipleMorph  = new PmxMaterialMorphOffset();
            this.MultipleMorph.One();

            // Fixed 70-byte record: diffuse floats at 0-15, specular power at 16, specular at
            // 20-31, ambient at 32-43, toon byte at 44, edge flag at 45, face count at 46-49 and a
            // 20-byte texture name at 50-69.
            var buf = new byte[70];

            // サイズ分読み込み
            if ( fs.Read( buf, 0, 70 ) < 70 )
            {
                // On a short read every later field keeps its default. TextureIndex and
                // SphereTextureIndex stay 0, not -1, because they are assigned only further down.
                return;
            }

            // SlimDX Color4 takes alpha first, so the float at offset 12 becomes alpha and offsets
            // 0, 4 and 8 become red, green and blue.
            this.Diffuse        = new Color4( BitConverter.ToSingle( buf, 12 ), BitConverter.ToSingle( buf, 0 ), BitConverter.ToSingle( buf, 4 ), BitConverter.ToSingle( buf, 8 ) );
            this.SpecularPower  = BitConverter.ToSingle( buf, 16 );
            this.Specular       = new Color3( BitConverter.ToSingle( buf, 20 ), BitConverter.ToSingle( buf, 24 ), BitConverter.ToSingle( buf, 28 ) );
            this.Ambient        = new Color3( BitConverter.ToSingle( buf, 32 ), BitConverter.ToSingle( buf, 36 ), BitConverter.ToSingle( buf, 40 ) );
            // The fixed record carries no emissive color, so it is set to black.
            this.Emissive       = new Color3( 0f, 0f, 0f );

            // 共通Toon
            this.CommonToon     = true;
            // The raw byte 0-255 is kept as the toon index, and CommonToon is forced to true for
            // this layout.
            this.ToonIndex      = buf[44];

            // エッジ
            this.DrawEdge       = ( buf[45] == 1 );
            // Only the edge on/off byte comes from the record. Size and color are fixed values.
            this.EdgeSize       = 1f;
            this.EdgeColor      = new Color4( 0f, 0f, 0f );

            // 頂点数
            this.FaceCount = BitConverter.ToInt32( buf, 46 );

            // テクスチャ
            string texName  = PmdFile.GetString( enc, buf, 50, 20 );
            // The 20-byte field at offset 50 is decoded with enc by PmdFile.GetString and may hold
            // two names joined by '*'.
            string[] texlist;

            // For "a.bmp*b.xyz" this gives ["a.bmp", "b.xyz"]. Without '*' there is one element,
            // and Split always returns at least one, so texlist[0] always exists.
            texlist = texName.Split( new char[] { '*' } );

            this.TextureIndex       = -1;
            this.SphereTextureIndex = -1;

            if ( !string.IsNullOrEmpty( texlist[0] ) )
            {
                // Substring(Length - 3, 2) takes the characters at Length-3 and Length-2; for a
                // 10-character name that means positions 7 and 8. A match routes the first segment
                // to the sphere slot, and TextureIndex stays -1.
                if ( texlist[0].Length >= 3 && texlist[0].Substring( texlist[0].Length - 3, 2 ) == S_SPHERE_EXT_HEAD )
                {
                    // String == is an ordinal, case-sensitive comparison, so the same path spelled
                    // with different case gets a separate list entry. FindIndex returns -1 when no
                    // entry matches.
                    int index = texturePathes.FindIndex( delegate( String str )
                    {
                        return ( str == texlist[0] );
                    } );


                    // Path.GetExtension includes the leading dot. When neither decoded extension
                    // matches, SphereMode keeps its current value.
                    string ext = Path.GetExtension( texlist[0] );

                    if ( ext == S_SHORT_EXT_ADD_SPHERE )
                    {
                        this.SphereMode = SphereType.Adding;
                    }
                    else if ( ext == S_SHORT_EXT_MULTIPLE_SPHERE )
                    {
                        this.SphereMode = SphereType.Multiple;
                    }
                    
                    // An existing entry is reused so materials naming the same file share one
                    // index. Otherwise the path is appended: with 3 paths already listed, the new
                    // path gets index 3.
                    if ( index >= 0 )
                    {
                        this.SphereTextureIndex = index;
                    }
                    else
                    {
                        texturePathes.Add( texlist[0] );
                        this.SphereTextureIndex = texturePathes.Count - 1;
                    }
                }
                else
                {
                    // Same lookup-or-append as the sphere branch, but the result goes to
                    // TextureIndex.
                    int index = texturePathes.FindIndex( delegate( String str )
                    {
                        return ( str == texlist[0] );
                    } );

                    if ( index >= 0 )
                    {
                        this.TextureIndex = index;
                    }
                    else
                    {
                        texturePathes.Add( texlist[0] );
                        this.TextureIndex = texturePathes.Count - 1;
                    }
                }
            }

            // スフィアセット
            if ( texlist.Length > 1 && texlist[1].Length >= 3 &&
                 texlist[1].Substring( texlist[1].Length - 3, 2 ) == S_SPHERE_EXT_HEAD )
            {
                // The second segment is used only if it passes the same two-character test, and is
                // ignored otherwise. If both segments pass, this one overwrites SphereTextureIndex
                // and SphereMode set from the first.
                int index = texturePathes.FindIndex( delegate( String str )
                {
                    return ( str == texlist[1] );
                } );

                string ext = Path.GetExtension( texlist[1] );

                if ( ext == S_SHORT_EXT_ADD_SPHERE )
                {
                    this.SphereMode = SphereType.Adding;
                }
                else if ( ext == S_SHORT_EXT_MULTIPLE_SPHERE )
                {
                    this.SphereMode = SphereType.Multiple;
                }
                
                if ( index >= 0 )
                {
                    this.SphereTextureIndex = index;
                }
                else
                {
                    texturePathes.Add( texlist[1] );
                    this.SphereTextureIndex = texturePathes.Count - 1;
                }
            }
        }

        // PMX用
        public PmxMaterial( FileStream fs, Encoding enc, int texidxsize )
        {
            // 3Dエディタではマテリアルモーフ無しで使用するため固定値を設定
            this.AddingMorph    = new PmxMaterialMorphOffset();
            // Same fixed morph offsets as the other constructor, set before any read.
            this.AddingMorph.Zero();
            this.MultipleMorph  = new PmxMaterialMorphOffset();
            this.MultipleMorph.One();

            // The buffer is reused for every fixed-size read below. The largest of them is 44
            // bytes.
            var buf = new byte[54];

            // Both names are read from the stream by PmxFile.GetString before the fixed color
            // block, so they must come first.
            this.Name           = PmxFile.GetString( enc, fs );
            this.EnglishName    = PmxFile.GetString( enc, fs );

            // サイズ分読み込み
            if ( fs.Read( buf, 0, 44 ) < 44 )
            {
                return;
            }

            // Same alpha-at-12 order as the fixed layout, but here specular comes before power:
            // specular at 16-27, power at 28.
            this.Diffuse            = new Color4( BitConverter.ToSingle( buf, 12 ), BitConverter.ToSingle( buf, 0 ), BitConverter.ToSingle( buf, 4 ), BitConverter.ToSingle( buf, 8 ) );
            this.Specular           = new Color3( BitConverter.ToSingle( buf, 16 ), BitConverter.ToSingle( buf, 20 ), BitConverter.ToSingle( buf, 24 ) );
            this.SpecularPower      = BitConverter.ToSingle( buf, 28 );
            this.Ambient            = new Color3( BitConverter.ToSingle( buf, 32 ), BitConverter.ToSingle( buf, 36 ), BitConverter.ToSingle( buf, 40 ) );
            this.Emissive           = new Color3( 0f, 0f, 0f );

            // A single flag byte follows the colors.
            if ( fs.Read( buf, 0, 1 ) < 1 )
            {
                return;
            }

            // Each bit maps to one flag: a byte of 0x11 sets DrawBothFace and DrawEdge and clears
            // the other three.
            this.DrawBothFace       = ( ( buf[0] & 0x01 ) > 0 );
            this.DrawGroundShadow   = ( ( buf[0] & 0x02 ) > 0 );
            this.DrawSelfShadowMap  = ( ( buf[0] & 0x04 ) > 0 );
            this.DrawSelfShadow     = ( ( buf[0] & 0x08 ) > 0 );
            this.DrawEdge           = ( ( buf[0] & 0x10 ) > 0 );

            // 20 bytes: edge color with alpha at offset 12, then edge size at 16.
            if ( fs.Read( buf, 0, 20 ) < 20 )
            {
                return;
            }

            this.EdgeColor          = new Color4( BitConverter.ToSingle( buf, 12 ), BitConverter.ToSingle( buf, 0 ), BitConverter.ToSingle( buf, 4 ), BitConverter.ToSingle( buf, 8 ) );
            this.EdgeSize           = BitConverter.ToSingle( buf, 16 );

            // テクスチャ＆スフィアマップ＆Toonテクスチャ
            var fnc = PmxFile.GetIndexConverter( texidxsize );
            // Both indices are read in one block: the texture index at 0 and the sphere index at
            // texidxsize. With a width of 2, four bytes are read and the offsets are 0 and 2.
            if ( fs.Read( buf, 0, texidxsize * 2 ) < texidxsize * 2 )
            {
                return;
            }
            this.TextureIndex       = fnc( buf, 0 );
            this.SphereTextureIndex = fnc( buf, texidxsize );

            // Two bytes: sphere mode, then the shared-toon flag.
            if ( fs.Read( buf, 0, 2 ) < 2 )
            {
                return;
            }
            // Values above 3 match no case and leave SphereMode at its default.
            switch ( buf[0] )
            {
                case 0x00:
                    this.SphereMode = SphereType.Disable;
                    break;
                case 0x01:
                    this.SphereMode = SphereType.Multiple;
                    break;
                case 0x02:
                    this.SphereMode = SphereType.Adding;
                    break;
                case 0x03:
                    this.SphereMode = SphereType.SubTexture;
                    break;
            }
            // A flag of exactly 1 means a one-byte toon number follows; any other value means a
            // texidxsize-wide texture index follows. The number of bytes read next depends on this
            // flag, and the stream stays aligned only if it matches the file.
            this.CommonToon         = ( buf[1] == 1 );
            if ( this.CommonToon )
            {
                if ( fs.Read( buf, 0, 1 ) < 1 )
                {
                    return;
                }
                this.ToonIndex      = buf[0];
            }
            else
            {
                if ( fs.Read ( buf, 0, texidxsize ) < texidxsize )
                {
                    return;
                }
                this.ToonIndex      = fnc( buf, 0 );
            }

            // メモ
            this.Memo = PmxFile.GetString( enc, fs );
            
            if ( fs.Read( buf, 0, 4 ) < 4 )
            {
                return;
            }
            // The face count is the last field of the record.
            this.FaceCount = BitConverter.ToInt32( buf, 0 );
        }
        #endregion
    }

    // ボーン項目
    internal sealed class PmxBone
    {
        #region---------- Field
        // ボーン名
        public string                           Name;
        // ボーン名英語名
        public string                           EnglishName;
        // ボーンのモデル原点から見た位置
        public Vector3                          Position;
        // 親ボーンのボーンインデックス
        public int                              Parent;
        // 変形階層
        public int                              TransformRank;
        // ボーン表示方法 [0:座標オフセットで指定 1:ボーンで指定]
        public BoneLinkDisplayType              LinkDisplayType;
        // ボーンフラグ
        public BoneType                         BoneFlags;
        // 座標オフセットを指定する場合
        public Vector3                          LinkOffset;
        // 表示先ボーンのインデックス
        public int                              LinkBoneIndex;
        // 付与親ボーンのインデックス[0～]
        public int                              InhereBoneIndex;
        // 付与率
        public float                            InhereRate;
        // ボーンの軸方向ベクトル
        public Vector3                          Axis;
        // ボーンのローカルX軸ベクトル
        public Vector3                          XAxis;
        // ボーンのローカルZ軸ベクトル
        public Vector3                          ZAxis;
        // 外部親変形のKey
        public int                              Key;
        // IK
        public PmxIK                            IK;
        #endregion
        #region---------- Method

        // コンストラクタ
        public PmxBone( FileStream fs, Encoding enc )
        {
            // Fixed 39-byte record: name at 0-19, parent Int16 at 20, link Int16 at 22, type byte
            // at 24, Int16 at 25, and position floats at 27, 31 and 35.
            var buf = new byte[39];

            // サイズ分読み込み
            if ( fs.Read( buf, 0, 39 ) < 39 )
            {
                return;
            }

            this.Name       = PmdFile.GetString( enc, buf, 0, 20 );
            // Int16 values are sign-extended, so a stored 0xFFFF becomes -1.
            this.Parent     = BitConverter.ToInt16( buf, 20 );
            this.LinkBoneIndex = BitConverter.ToInt16( buf, 22 );
            this.InhereBoneIndex = BitConverter.ToInt16( buf, 25 );
            // The type byte is mapped to a flag combination: 0x02 gives Rotate|Move|Visible|IK,
            // and 0x07 gives Rotate only, without Visible. Unlisted values fall back to
            // Rotate|Visible.
            switch ( buf[24] )
            {
                case 0x00:
                    this.BoneFlags  = BoneType.Rotate | BoneType.Visible;
                    break;
                case 0x01:
                    this.BoneFlags  = BoneType.Rotate | BoneType.Move | BoneType.Visible;
                    break;
                case 0x02:
                    this.BoneFlags  = BoneType.Rotate | BoneType.Move | BoneType.Visible | BoneType.IK;
                    break;
                case 0x04:
                    this.BoneFlags  = BoneType.Rotate | BoneType.Visible;
                    break;
                case 0x05:
                    this.BoneFlags  = BoneType.Rotate | BoneType.InherenceRotate | BoneType.Visible;
                    // Type 0x05 inherits at full rate from the bone at InhereBoneIndex.
                    this.InhereRate = 1.0f;
                    break;
                case 0x06:
                    this.BoneFlags  = BoneType.Rotate | BoneType.Link | BoneType.Move | BoneType.Visible;
                    break;
                case 0x07:
                    this.BoneFlags  = BoneType.Rotate;
                    break;
                case 0x08:
                    this.BoneFlags  = BoneType.FixedAxis | BoneType.Visible;
                    break;
                case 0x09:
                    this.BoneFlags  = BoneType.Rotate | BoneType.InherenceRotate | BoneType.Visible;
                    // For 0x09 the Int16 at offset 25 is used as a percentage, so 50 becomes 0.5.
                    // The source bone is then taken from LinkBoneIndex. The rate must be computed
                    // before InhereBoneIndex is overwritten.
                    this.InhereRate = (float)( this.InhereBoneIndex ) / 100;
                    this.InhereBoneIndex = this.LinkBoneIndex;
                    break;
                default:
                    this.BoneFlags  = BoneType.Rotate | BoneType.Visible;
                    break;
            }
            this.Position   = new Vector3( BitConverter.ToSingle( buf, 27 ), BitConverter.ToSingle( buf, 31 ), BitConverter.ToSingle( buf, 35 ) );
        }

        /// <summary>
        /// Reads one IK record from fs at each call. Only the first call stores it; later calls
        /// still construct a PmxIK, so that record's bytes are consumed and the stream advances
        /// past them.
        /// </summary>
        public void SetIK( FileStream fs )
        {
            if ( this.IK == null )
            {
                this.IK = new PmxIK( fs );
            }
            else
            {
                new PmxIK( fs );
            }
        }

        // PMX用
        public PmxBone( FileStream fs, Encoding enc, int boneidxsize )
        {
            // 24 bytes is the largest fixed read in this constructor, the two local-axis vectors.
            var buf = new byte[24];

            // One converter for boneidxsize serves the parent, link and inheritance indices.
            var fnc = PmxFile.GetIndexConverter( boneidxsize );

            this.Name           = PmxFile.GetString( enc, fs );
            this.EnglishName    = PmxFile.GetString( enc, fs );

            if ( fs.Read( buf, 0, 12 ) < 12 )
            {
                return;
            }
            this.Position = new Vector3( BitConverter.ToSingle( buf, 0 ), BitConverter.ToSingle( buf, 4 ), BitConverter.ToSingle( buf, 8 ) );

            if ( fs.Read( buf, 0, boneidxsize ) < boneidxsize )
            {
                return;
            }
            this.Parent = fnc( buf, 0 );

            // Six bytes: an Int32 transform rank, then a 16-bit flag word cast straight to
            // BoneType.
            if ( fs.Read( buf, 0, 6 ) < 6 )
            {
                return;
            }
            this.TransformRank = BitConverter.ToInt32( buf, 0 );

            this.BoneFlags = (BoneType)BitConverter.ToInt16( buf, 4 );
            // The Link bit selects the form of the display target. Exactly one is read: a bone
            // index of boneidxsize bytes, or a 12-byte position offset.
            if ( ( (int)this.BoneFlags & (int)BoneType.Link ) > 0 )
            {
                this.LinkDisplayType = BoneLinkDisplayType.BoneIndex;
                if ( fs.Read( buf, 0, boneidxsize ) < boneidxsize )
                {
                    return;
                };
                this.LinkBoneIndex = fnc( buf, 0 );
            }
            else
            {
                this.LinkDisplayType = BoneLinkDisplayType.PositionOffset;
                if ( fs.Read( buf, 0, 12 ) < 12 )
                {
                    return;
                }
                this.LinkOffset = new Vector3( BitConverter.ToSingle( buf, 0 ), BitConverter.ToSingle( buf, 4 ), BitConverter.ToSingle( buf, 8 ) );
            }

            if ( ( (int)BoneFlags & (int)BoneType.Inherence ) > 0 )
            {
                // Index and rate are read together. With boneidxsize 2 the index is bytes 0-1 and
                // the float rate is bytes 2-5.
                if ( fs.Read( buf, 0, boneidxsize + 4 ) < boneidxsize + 4 )
                {
                    return;
                }
                this.InhereBoneIndex = fnc( buf, 0 );
                this.InhereRate = BitConverter.ToSingle( buf, boneidxsize );
            }

            // The optional blocks are read in a fixed order (fixed axis, local axes, external key,
            // IK), which must match their order in the stream.
            if ( ( (int)BoneFlags & (int)BoneType.FixedAxis ) > 0 )
            {
                if ( fs.Read( buf, 0, 12 ) < 12 )
                {
                    return;
                }
                this.Axis = new Vector3( BitConverter.ToSingle( buf, 0 ), BitConverter.ToSingle( buf, 4 ), BitConverter.ToSingle( buf, 8 ) );
            }
            if ( ( (int)BoneFlags & (int)BoneType.LocalAxis ) > 0 )
            {
                if ( fs.Read( buf, 0, 24 ) < 24 )
                {
                    return;
                }
                // The first 12 bytes are the local X axis and the next 12 the local Z axis.
                this.XAxis = new Vector3( BitConverter.ToSingle( buf, 0 ), BitConverter.ToSingle( buf, 4 ), BitConverter.ToSingle( buf, 8 ) );
                this.ZAxis = new Vector3( BitConverter.ToSingle( buf, 12 ), BitConverter.ToSingle( buf, 16 ), BitConverter.ToSingle( buf, 20 ) );
            }
            if ( ( (int)BoneFlags & (int)BoneType.PhyDeformed ) > 0 )
            {
                if ( fs.Read( buf, 0, 4 ) < 4 )
                {
                    return;
                }
                this.Key = BitConverter.ToInt32( buf, 0 );
            }
            if ( ( (int)BoneFlags & (int)BoneType.IK ) > 0 )
            {
                // The IK block comes last and is read by PmxIK with the same index width.
                this.IK = new PmxIK( fs, boneidxsize );
            }
        }

        #endregion
    }

    // IK項目
    internal sealed class PmxIK
    {
        #region---------- Field
        // IKターゲットボーンのボーンインデックス
        public int                  TargetBoneIndex;
        // IK再帰演算回数
        public int                  LoopCount;
        // IK再帰演算1回あたりの演算制限角
        public float                RestrictRadian;
        // IKリンク情報
        public PmxIkLink[]          Links;
        #endregion
        #region---------- Method

        // コンストラクタ
        public PmxIK( FileStream fs )
        {
            // Fixed 9-byte record: target Int16 at 0, link count byte at 2, loop count Int16 at 3
            // and a float at 5.
            var buf = new byte[9];

            if ( fs.Read( buf, 0, 9 ) < 9 )
            {
                return;
            }
            this.TargetBoneIndex    = BitConverter.ToInt16( buf, 0 );
            this.LoopCount          = BitConverter.ToInt16( buf, 3 );
            // The stored float is multiplied by π/2, so 1.0 becomes about 1.5708.
            this.RestrictRadian     = (float)( BitConverter.ToSingle( buf, 5 ) * Math.PI / 2 );
            // The count is one byte (0-255), and each link that follows is 2 bytes. With a count
            // of 0, Links stays null.
            int num = buf[2];
            if ( num > 0 )
            {
                this.Links          = new PmxIkLink[num];
                for ( int i = 0; i < num; ++i )
                {
                    this.Links[i]   = new PmxIkLink( fs );
                }
            }
        }

        // PMX用
        public PmxIK( FileStream fs, int boneidxsize )
        {
            // After the target index come 12 bytes: loop count Int32 at 0, limit float at 4 and
            // link count Int32 at 8.
            var buf = new byte[12];
            var fnc = PmxFile.GetIndexConverter( boneidxsize );

            if ( fs.Read( buf, 0, boneidxsize ) < boneidxsize )
            {
                return;
            }
            this.TargetBoneIndex    = fnc( buf, 0 );

            if ( fs.Read( buf, 0, 12 ) < 12 )
            {
                return;
            }
            this.LoopCount          = BitConverter.ToInt32( buf, 0 );
            this.RestrictRadian     = BitConverter.ToSingle( buf, 4 );

            int num = BitConverter.ToInt32( buf, 8 );
            // A negative count, or one larger than the bytes left in the file, leaves Links null.
            // This keeps the array size within the remaining byte count. A count of 0 gives an
            // empty array here, unlike the null of the fixed layout.
            if ( num < 0 || num > fs.Length - fs.Position )
            {
                return;
            }
            this.Links              = new PmxIkLink[num];
            for ( int i = 0; i < num; ++i )
            {
                Links[i]            = new PmxIkLink( fs, boneidxsize );
            }
        }
        #endregion
    }

    // IK Link 項目
    internal sealed class PmxIkLink
    {
        #region---------- Field
        // IKリンクのボーンインデックス
        public int                  LinkBoneIndex;
        // IKリンクの回転制限
        public bool                 Restrict;
        // IKリンクの上限角度(X, Y, Z)
        public Vector3              Upper;
        // IKリンクの下限角度(X, Y, Z)
        public Vector3              Lower;
        #endregion
        #region---------- Method

        // コンストラクタ
        public PmxIkLink( FileStream fs )
        {
            // The fixed layout stores only a 2-byte Int16 index and no limits, so Restrict is
            // false and both limits are zero.
            var buf = new byte[2];

            if ( fs.Read( buf, 0, 2 ) < 2 )
            {
                return;
            }
            this.LinkBoneIndex      = BitConverter.ToInt16( buf, 0 );
            this.Restrict           = false;
            this.Upper              = Vector3.Zero;
            this.Lower              = Vector3.Zero;
        }

        // PMX用
        public PmxIkLink( FileStream fs, int boneidxsize )
        {
            // The buffer is sized for the two 12-byte limit vectors.
            var buf = new byte[24];
            var fnc = PmxFile.GetIndexConverter( boneidxsize );

            if ( fs.Read( buf, 0, boneidxsize ) < boneidxsize )
            {
                return;
            }
            this.LinkBoneIndex      = fnc( buf, 0 );

            if ( fs.Read( buf, 0, 1 ) < 1 )
            {
                return;
            }
            // Only a flag byte of exactly 1 enables limits and makes the 24-byte block follow. The
            // first vector is stored as Upper, the second as Lower.
            this.Restrict = ( buf[0] == 1 );
            if ( this.Restrict )
            {
                if ( fs.Read( buf, 0, 24 ) < 24 )
                {
                    return;
                }
                this.Upper          = new Vector3( BitConverter.ToSingle( buf, 0 ), BitConverter.ToSingle( buf, 4 ), BitConverter.ToSingle( buf, 8 ) );
                this.Lower          = new Vector3( BitConverter.ToSingle( buf, 12 ), BitConverter.ToSingle( buf, 16 ), BitConverter.ToSingle( buf, 20 ) );
            }
        }
        #endregion
    }

    // 表情項目
    internal sealed class PmxMorph
    {
        #region---------- Field
        public string                   Name;                           // 表情名
        public string                   EnglishName;                    // 英語名
        public PanelType                 PanelType;                      // 表示枠
        public MorphType                MorphType;                      // 種類
        public PmxMorphOffset[]         Offsets;                        // オフセットテーブル
        /// <summary>
        /// Both stream constructors create this list empty. The name-only constructor leaves it
        /// null.
        /// </summary>
        public List<List<PmxMorphOffset>>   PaletteOffsets;             // パレットオフセットリスト
        #endregion
        #region---------- Method

        // コンストラクタ
        public PmxMorph( string _name, string _engname, PanelType _paneltype, MorphType _morphtype )
        {
            // Offsets and PaletteOffsets stay null here, so a caller must allocate them before
            // indexing or passing this morph to PmxMorphBase.
            this.Name           = _name;
            this.EnglishName    = _engname;
            this.PanelType       = _paneltype;
            this.MorphType      = _morphtype;
            this.Offsets        = null;
            this.PaletteOffsets = null;
        }

        // コンストラクタ
        public PmxMorph( FileStream fs, Encoding enc )
        {
            // Fixed 25-byte record: name at 0-19, offset count Int32 at 20 and panel byte at 24.
            // Every morph read from this layout is a vertex morph.
            var buf = new byte[25];

            if ( fs.Read( buf, 0, 25 ) < 25 )
            {
                return;
            }

            this.MorphType = MorphType.Vertex;

            this.Name = PmdFile.GetString( enc, buf, 0, 20 );
            // Panel bytes 0-4 map to Base, Brow, Eyes, Mouse and Etc. Any other byte gives None.
            switch ( buf[24] )
            {
                case 0x00:
                    this.PanelType = PanelType.Base;
                    break;
                case 0x01:
                    this.PanelType = PanelType.Brow;
                    break;
                case 0x02:
                    this.PanelType = PanelType.Eyes;
                    break;
                case 0x03:
                    this.PanelType = PanelType.Mouse;
                    break;
                case 0x04:
                    this.PanelType = PanelType.Etc;
                    break;
                default:
                    this.PanelType = PanelType.None;
                    break;
            }
            int num = BitConverter.ToInt32( buf, 20 );
            // The count must be non-negative and no larger than the bytes remaining. Otherwise
            // Offsets and PaletteOffsets stay null.
            if ( num < 0 || num > fs.Length - fs.Position )
            {
                return;
            }
            this.Offsets    = new PmxMorphOffset[num];
            for ( int i = 0; i < num; ++i )
            {
                // Each offset is read in turn by PmxVertexMorphOffset, continuing from the shared
                // stream position.
                this.Offsets[i] = new PmxVertexMorphOffset( fs );
            }

            this.PaletteOffsets = new List<List<PmxMorphOffset>>();
        }

        // PMX用
        public PmxMorph( FileStream fs, Encoding enc, int vertexidxsize, int boneidxsize, int morphidxsize, int materialidxsize )
        {
            var buf = new byte[4];

            this.Name           = PmxFile.GetString( enc, fs );
            this.EnglishName    = PmxFile.GetString( enc, fs );

            // Two bytes: panel byte, then morph kind.
            if ( fs.Read( buf, 0, 2 ) < 2 )
            {
                return;
            }

            // There is no case for 0 here, so panel byte 0 maps to None and this constructor never
            // produces Base.
            switch ( buf[0] )
            {
                case 0x01:
                    this.PanelType = PanelType.Brow;
                    break;
                case 0x02:
                    this.PanelType = PanelType.Eyes;
                    break;
                case 0x03:
                    this.PanelType = PanelType.Mouse;
                    break;
                case 0x04:
                    this.PanelType = PanelType.Etc;
                    break;
                default:
                    this.PanelType = PanelType.None;
                    break;
            }
            // The kind is saved before the buffer is reused for the count.
            int ctype = buf[1];

            if ( fs.Read( buf, 0, 4 ) < 4 )
            {
                return;
            }
            int num = BitConverter.ToInt32( buf, 0 );
            // When the count check fails, Offsets and PaletteOffsets stay null and MorphType keeps
            // its default.
            if ( num < 0 || num > fs.Length - fs.Position )
            {
                return;
            }

            // The array is allocated before the kind is known. For a kind above 8 every element
            // stays null and no offset bytes are read.
            this.Offsets = new PmxMorphOffset[num];

            switch ( ctype )
            {
                case 0:
                    this.MorphType = MorphType.Group;
                    for ( int i = 0; i < num; i++ )
                    {
                        this.Offsets[i] = new PmxGroupMorphOffset( fs, morphidxsize );
                    }
                    break;
                case 1:
                    this.MorphType = MorphType.Vertex;
                    for ( int i = 0; i < num; i++ )
                    {
                        this.Offsets[i] = new PmxVertexMorphOffset( fs, vertexidxsize );
                    }
                    break;
                case 2:
                    this.MorphType = MorphType.Bone;
                    for ( int i = 0; i < num; i++ )
                    {
                        this.Offsets[i] = new PmxBoneMorphOffset( fs, boneidxsize );
                    }
                    break;
                case 3:
                    // Kinds 3 to 7 all use the same UV offset reader and differ only in MorphType.
                    this.MorphType = MorphType.UV;
                    for ( int i = 0; i < num; i++ )
                    {
                        this.Offsets[i] = new PmxUvMorphOffset( fs, vertexidxsize );
                    }
                    break;
                case 4:
                    this.MorphType = MorphType.UV1;
                    for ( int i = 0; i < num; i++ )
                    {
                        this.Offsets[i] = new PmxUvMorphOffset( fs, vertexidxsize );
                    }
                    break;
                case 5:
                    this.MorphType = MorphType.UV2;
                    for ( int i = 0; i < num; i++ )
                    {
                        this.Offsets[i] = new PmxUvMorphOffset( fs, vertexidxsize );
                    }
                    break;
                case 6:
                    this.MorphType = MorphType.UV3;
                    for ( int i = 0; i < num; i++ )
                    {
                        this.Offsets[i] = new PmxUvMorphOffset( fs, vertexidxsize );
                    }
                    break;
                case 7:
                    this.MorphType = MorphType.UV4;
                    for ( int i = 0; i < num; i++ )
                    {
                        this.Offsets[i] = new PmxUvMorphOffset( fs, vertexidxsize );
                    }
                    break;
                case 8:
                    this.MorphType = MorphType.Material;
                    for ( int i = 0; i < num; i++ )
                    {
                        this.Offsets[i] = new PmxMaterialMorphOffset( fs, materialidxsize );
                    }
                    break;
            }

            this.PaletteOffsets = new List<List<PmxMorphOffset>>();
        }
        #endregion
    }

    // 表情定義（ベース）項目
    internal sealed class PmxMorphBase
    {
        #region---------- Field
        /// <summary>
        /// Holds one copied vertex per vertex index the morph touches.
        /// </summary>
        public Dictionary<int, PmxMorphVertex>              Vertices;           // コレクション
        public List<Dictionary<int, int>>                   PaletteVIndicies;   // Paletteインデックスコレクション
        public List<List<PmxMorphVertex>>                   PaletteVerticies;   // Pallete摂動頂点コレクション
        public List<List<PmxMorphVertex>>                   MorphVerticies;     // Pallete定義時に個別に摂動した頂点情報
        #endregion
        #region---------- Method

        // コンストラクタ
        public PmxMorphBase()
        {
            this.Vertices           = new Dictionary<int, PmxMorphVertex>();
            this.PaletteVIndicies   = new List<Dictionary<int, int>>();
            this.PaletteVerticies   = new List<List<PmxMorphVertex>>();
            this.MorphVerticies     = new List<List<PmxMorphVertex>>();
        }

        // コンストラクタ
        public PmxMorphBase( PmxMorph morph, PmxAnalyzableVertex[] verticies )
        {
            // This scratch array is reused for every offset. That is fine because Vector4 is a
            // value type, so its contents are copied into each PmxMorphVertex.
            var addingUv            = new Vector4[4];
            this.Vertices           = new Dictionary<int, PmxMorphVertex>();

            // morph.Offsets must be non-null; a morph built with the name-only constructor has
            // null Offsets.
            for ( int i = 0; i < morph.Offsets.Length; ++i )
            {
                // Null offsets and indices outside 0..verticies.Length-1 are skipped, so the
                // vertex lookups below stay in range.
                if ( morph.Offsets[i] == null || morph.Offsets[i].Index < 0 || morph.Offsets[i].Index >= verticies.Length )
                {
                    continue;
                }

                // Copies up to four extra UVs. A vertex with two of them gets zero for the third
                // and fourth.
                for ( int j = 0 ; j < 4; ++j )
                {
                    if ( verticies[morph.Offsets[i].Index].AddingUV != null && verticies[morph.Offsets[i].Index].AddingUV.Length > j  )
                    {
                        addingUv[j]     = verticies[morph.Offsets[i].Index].AddingUV[j];
                    }
                    else
                    {
                        addingUv[j]     = Vector4.Zero;
                    }
                }

                // Dictionary.Add throws ArgumentException if the same vertex index appears twice
                // among the offsets.
                this.Vertices.Add( 
                                    morph.Offsets[i].Index, 
                                    new PmxMorphVertex
                                    (
                                        morph.Offsets[i].Index, 
                                        verticies[morph.Offsets[i].Index].Position, 
                                        verticies[morph.Offsets[i].Index].UV, 
                                        addingUv[0], 
                                        addingUv[1], 
                                        addingUv[2], 
                                        addingUv[3] 
                                    )
                                 );
            }

            this.PaletteVIndicies   = new List<Dictionary<int, int>>();
            this.PaletteVerticies   = new List<List<PmxMorphVertex>>();
            this.MorphVerticies     = new List<List<PmxMorphVertex>>();
        }

        /// <summary>
        /// Does nothing when the index is already present, so the first copy of a vertex is kept.
        /// </summary>
        public void Add( int index, PmxAnalyzableVertex vertex )
        {
            if ( !this.Vertices.ContainsKey( index ) )
            {
                var addingUv = new Vector4[4];

                for ( int j = 0 ; j < 4; ++j )
                {
                    if ( vertex.AddingUV != null && vertex.AddingUV.Length > j  )
                    {
                        addingUv[j]     = vertex.AddingUV[j];
                    }
                    else
                    {
                        addingUv[j]     = Vector4.Zero;
                    }
                }

                this.Vertices.Add( 
                                    index, 
                                    new PmxMorphVertex
                                    (
                                        index, 
                                        vertex.Position, 
                                        vertex.UV, 
                                        addingUv[0], 
                                        addingUv[1], 
                                        addingUv[2], 
                                        addingUv[3] 
                                     )
                                 );
            }
        }

        /// <summary>
        /// The setter inserts only when the index is absent and ignores any value for an existing
        /// index. The getter throws KeyNotFoundException for an absent index.
        /// </summary>
        public PmxMorphVertex this[int index]
        {
            set
            {
                // 無いよーーーー！！！！
                if ( !this.Vertices.ContainsKey( index ) )
                {
                    // The key passed in is used as the stored Index, not value.Index.
                    this.Vertices.Add( 
                                        index,
                                        new PmxMorphVertex
                                        (
                                            index, 
                                            value.Position, 
                                            value.UV, 
                                            value.UV1, 
                                            value.UV2, 
                                            value.UV3, 
                                            value.UV4 
                                        )
                                     );
                }
            }
            get
            {
                return this.Vertices[index];
            }
        }
        #endregion
    }

    // 頂点情報
    internal struct PmxMorphVertex
    {
        /// <summary>
        /// A struct, so assigning it or reading it from the dictionary yields a copy, and changing
        /// that copy does not change the stored entry.
        /// </summary>
        public int Index;
        public Vector3 Position;
        public Vector2 UV;
        public Vector4 UV1;
        public Vector4 UV2;
        public Vector4 UV3;
        public Vector4 UV4;

        // コンストラクタ
        public PmxMorphVertex( int _index, Vector3 _position, Vector2 _uv, Vector4 _uv1, Vector4 _uv2, Vector4 _uv3, Vector4 _uv4 )
        {
            this.Index      = _index;
            this.Position   = _position;
            this.UV         = _uv;
            this.UV1        = _uv1;
            this.UV2        = _uv2;
            this.UV3        = _uv3;
            this.UV4        = _uv4;
        }
    }

    // 表情オフセット
    internal abstract class PmxMorphOffset
    {
        #region---------- Field
        private int                 index;          // インデックス
        private Vector3             position;       // 移動用
        /// <summary>
        /// A rotation field that subclasses can use. The base Rotation getter does not read it.
        /// </summary>
        protected Quaternion        Value;          // 回転用
        #endregion
        #region---------- Method

        /// <summary>
        /// Each concrete offset type supplies its own copy.
        /// </summary>
        public abstract PmxMorphOffset Clone();
        #endregion
        #region---------- Property

        // インデックスアクセサ
        public int Index
        {
            get
            {
                return index;
            }
            set
            {
                index = value;
            }
        }

        // 移動量（全Morph Offsetタイプで必要）
        public Vector3 Position
        {
            get
            {
                return position;
            }
            protected set
            {
                position = value;
            }
        }

        // 回転量（Bone系任意）
        public virtual Quaternion Rotation
        {
            // The base returns the identity rotation and its setter discards the value, so a
            // subclass must override both accessors to keep a rotation.
            get
            {
                return Quaternion.Identity;
            }
            protected set { }
        }

        // UV（Uv系任意）
        public virtual Vector4 UV
        {
            // The base reports a zero UV and discards writes, which makes non-UV offsets
            // contribute nothing here.
            get
            {
                return Vector4.Zero;
            }
            protected set { }
        }

        // モーフ率（Material系任意）
        public virtual float MorphRate
        {
            // The base reports a rate of 0 and discards writes. Only subclasses that override this
            // property carry a real rate.
            get
            {
                return 0f;
            }
            protected set { }
        }
        #endregion
    }
}
