using UnityEngine;

// Object casting a shadow: bounds of its meshes
public partial class Shadow2DCaster {
	#region Static Methods

	// Mesh of a filter: its vertices grow the bounds.
	static void UpdateBounds(ref Bounds bounds, ref int count, Matrix4x4 matrix, MeshFilter filter) {
		UpdateBoundsByMesh(ref bounds, ref count, matrix * filter.transform.localToWorldMatrix, filter.sharedMesh);
	}

	// Skinned mesh: the mesh baked in its current pose grows the bounds.
	static void UpdateBounds(ref Bounds bounds, ref int count, Matrix4x4 matrix, SkinnedMeshRenderer smr) {
		var mesh = new Mesh();
		smr.BakeMesh(mesh);
		UpdateBoundsByMesh(ref bounds, ref count, matrix * smr.transform.localToWorldMatrix, mesh);
		Destroy(mesh);
	}

	// Each vertex placed by the matrix grows the bounds; count counts the vertices.
	static void UpdateBoundsByMesh(ref Bounds bounds, ref int count, Matrix4x4 matrix, Mesh mesh) {
		if(mesh == null)
			return;
		var vertices = mesh.vertices;
		for(int i = 0; i < vertices.Length; i++) {
			var point = matrix.MultiplyPoint3x4(vertices[i]);
			if(count == 0) {
				bounds = new Bounds(point, Vector3.zero);
			} else {
				bounds.Encapsulate(point);
			}
			count++;
		}
	}

	#endregion Static Methods
}
