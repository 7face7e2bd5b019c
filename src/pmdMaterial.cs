/*
 * Holds one material's rendering settings (a Direct3D 9 material, texture and sphere-map file
 * names, alpha, toon index and edge value) behind plain get/set properties.
 */
using Direct3D = SlimDX.Direct3D9;

namespace FaceAndLips {
	/// <summary>
	/// Being a struct, it is copied on assignment, so setting a property on a copy, such as one
	/// returned by a list indexer, leaves the stored value unchanged.
	/// </summary>
	struct pmdMaterial {
		Direct3D.Material material;/**< 材質 */
		string textureFileName;/**< テクスチャ */
		string sphereFileName;/**< スフィアマップ */
		float alpha;/**< α値 */
		int toonIndex;/**< toonIndex */
		int edge;/**< Edge */
		public Direct3D.Material MaterialD3D {
			get { return this.material; }
			set { this.material = value; }
		}
		/// <summary>
		/// In a default instance both file names are null, not empty.
		/// </summary>
		public string TextureFileName {
			get { return this.textureFileName; }
			set { this.textureFileName = value; }
		}
		public string SphereFileName {
			get { return sphereFileName; }
			set { sphereFileName = value; }
		}
		public float Alpha {
			get { return alpha; }
			set { alpha = value; }
		}
		public int ToonIndex {
			get { return toonIndex; }
			set { toonIndex = value; }
		}
		public int Edge {
			get { return edge; }
			set { edge = value; }
		}
	}
}
