/*
 * After its camera renders, draws one quad over the whole viewport in ClearColor through
 * AlphaClearMaterial, which must be assigned first; Shadow2DManager attaches it to its slice
 * cameras.
 */
using UnityEngine;

public class Shadow2DAlphaClearer: MonoBehaviour {
	#region Variables

	public Color ClearColor = Color.clear;

	#endregion Variables

	#region Properties

	public Material AlphaClearMaterial { get; set; }

	#endregion Properties

	#region Methods

	void OnPostRender() {
		Camera cam = GetComponent<Camera>();
		// The quad sits halfway between the clip planes so it is not clipped: near 0.3 and far
		// 1000 give 500.15.
		float z = (cam.nearClipPlane + cam.farClipPlane) * 0.5f;

		AlphaClearMaterial.color = ClearColor;
		AlphaClearMaterial.SetPass(0);

		GL.Begin(GL.QUADS);
		GL.Vertex(cam.ViewportToWorldPoint(new Vector3(0, 0, z)));
		GL.Vertex(cam.ViewportToWorldPoint(new Vector3(0, 1, z)));
		GL.Vertex(cam.ViewportToWorldPoint(new Vector3(1, 1, z)));
		GL.Vertex(cam.ViewportToWorldPoint(new Vector3(1, 0, z)));
		GL.End();
	}

	#endregion Methods
}
