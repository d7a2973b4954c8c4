using System.Collections.Generic;
using UnityEngine;

// Plane that shows shadows: its own camera renders the shadows of its casters
public class Shadow2DPlane : MonoBehaviour {
	#region Variables

	public Shader CasterShader; // replacement shader of the casters (null: the manager's)
	public string CasterShaderTag; // replacement shader tag (empty: the manager's)

	const float ShadowAlpha = 1.0f; // full shadow opacity

	List<Shadow2DCaster> casters = new List<Shadow2DCaster>(); // casters of this plane
	List<Shadow2DCaster> cast_casters = new List<Shadow2DCaster>(); // casters that cast this frame

	Shadow2DManager registered_manager; // the manager this plane registered with
	Shadow2DManager cast_manager; // the manager of the last UpdatePlane
	Camera _cam;

	#endregion Variables

	#region Properties

	public Camera cam { // the camera on this object, which renders the shadows
		get {
			if(_cam == null) {
				_cam = GetComponent<Camera>();
			}
			return _cam;
		}
	}

	#endregion Properties

	#region Methods

	public void AddCaster(Shadow2DCaster caster) {
		if(!casters.Contains(caster)) {
			casters.Add(caster);
		}
	}

	public void RemoveCaster(Shadow2DCaster caster) {
		casters.Remove(caster);
		cast_casters.Remove(caster);
	}

	/// <summary>
	/// Prepares this plane for the frame: false when the plane lies outside near..far or no caster
	/// can cast on it; else the camera follows the main camera's x, y on the plane's z.
	/// </summary>
	public bool UpdatePlane(Shadow2DManager manager, float near, float far) {
		cast_casters.Clear();
		cast_manager = manager;

		float z0 = transform.position.z;
		if(z0 < near || z0 > far)
			return false;

		// Casters lie between the near plane and this plane; each one measures and keeps its
		// shadow pose for OnPreRender.
		for(int i = 0; i < casters.Count; i++) {
			var caster = casters[i];
			var bounds = new Bounds();
			int vertex_count = 0;
			if(caster.ShadowPossible(near, z0, z0, ShadowAlpha, manager, ref bounds, ref vertex_count, Matrix4x4.identity)) {
				cast_casters.Add(caster);
			}
		}
		if(cast_casters.Count == 0)
			return false;

		var main_pos = Camera.main.transform.position;
		cam.transform.position = new Vector3(main_pos.x, main_pos.y, z0);
		return true;
	}

	#endregion Methods

	#region Unity Methods

	void OnEnable() {
		// No manager in the scene: Instance is null.
		registered_manager = Shadow2DManager.Instance;
		if(registered_manager != null) {
			registered_manager.AddPlane(this);
		}
	}

	void OnDisable() {
		if(registered_manager != null) {
			registered_manager.RemovePlane(this);
		}
		registered_manager = null;
	}

	void OnPreRender() { // the casters take their shadow pose
		float z0 = transform.position.z;
		for(int i = 0; i < cast_casters.Count; i++) {
			cast_casters[i].ToShadow(z0, ShadowAlpha, cast_manager);
		}
	}

	void OnPostRender() { // the casters go back to their own pose
		for(int i = 0; i < cast_casters.Count; i++) {
			cast_casters[i].FromShadow(true);
		}
		cast_casters.Clear();
	}

	#endregion Unity Methods
}
