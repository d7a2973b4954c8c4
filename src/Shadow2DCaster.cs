/*
 * Moves an object to its shadow pose near a plane's depth, offset and scaled by the light, and
 * back again. CalcShadowPosScale saves the local pose and computes the shadow one, and ToShadow
 * applies it, computing it only when none is cached. FromShadow restores the saved values.
 * ShadowPossible runs that round trip to gather mesh bounds over the whole child hierarchy.
 */
using UnityEngine;

// 그림자를 드리우는 물체
public partial class Shadow2DCaster : MonoBehaviour {
	#region Variables

	public Shadow2DPlane ShadowPlane; // 그림자를 출력하는 평면

	public float DistanceToPlane; // 그림자 평면과의 거리

	Vector3 save_pos; // 원래 위치
	Vector3 save_scale; // 원래 스케일

	Vector3 shadow_pos; // 그림자로 판단된 위치
	Vector3 shadow_scale; // 그림자로 판단된 스케일

	bool shadow_calculated; // 위 두 값이 계산되었는지 확인하기 위한 플래그
	
	static Matrix4x4[] bone_matrices = new Matrix4x4[64];

	#endregion Variables

	#region Properties

	/// <summary>
	/// Casting requires a positive distance to the plane and an enabled, active object.
	/// </summary>
	public bool CanCast { // 그림자를 드리울 수 있는가?
		get { return DistanceToPlane > 0 && enabled && gameObject.activeInHierarchy; }
	}

	#endregion Properties

	#region Methods

	/// <summary>
	/// Unregisters from the old plane before registering with the new one.
	/// </summary>
	public void SetShadowPlane(Shadow2DPlane shadow_plane) {
		if(ShadowPlane != null) {
			ShadowPlane.RemoveCaster(this);
		}
		ShadowPlane = shadow_plane;
		if(ShadowPlane != null) {
			ShadowPlane.AddCaster(this);
		}
	}

	public bool ShadowPossible(float z_min, float z_max, float z0, float alpha, Shadow2DManager shadow_manager,
										ref Bounds bounds, ref int vertex_count, Matrix4x4 matrix) {
		float z = transform.position.z;

		bool possible = z > z_min && z < z_max && CanCast;

		// A negative vertex_count skips the bounds pass and keeps the depth test alone. Clearing
		// shadow_calculated forces a fresh pose, and FromShadow without reset leaves it cached for
		// a later ToShadow.
		if(possible && vertex_count >= 0) {
			shadow_calculated = false;
			ToShadow(z0, alpha, shadow_manager);
			UpdateBounds(ref bounds, ref vertex_count, matrix, transform);
			FromShadow();

			possible = vertex_count > 0;
		}

		return possible;
	}

	public void CalcShadowPosScale(float z0, float alpha, Shadow2DManager shadow_manager) { // 그림자 위치를 계산한다
		save_pos = transform.localPosition;
		save_scale = transform.localScale;

		Vector3 calc_pos = transform.position;
		Vector3 calc_scale = save_scale;

		// The weight grows with distance: DistanceToPlane 2, ShadowFading 0.5 and alpha 1 give 1 -
		// 0.5 = 0.5. With ShadowFading 0 and alpha 1 it falls to the 0.001 floor.
		float alpha_inv = 1.0f - Mathf.Pow(2.0f, -DistanceToPlane * shadow_manager.ShadowFading) * alpha;
		alpha_inv = Mathf.Clamp01(Mathf.Max(alpha_inv, 0.001f));

		Vector3 light_pos = Vector3.zero;
		float scale_time = 1.0f;
		
		if(shadow_manager.LightObject != null) {
			light_pos = shadow_manager.LightObject.position;

			// Perspective scale from the light: a light at z -10, z0 0 and distance 2 give near
			// 10, far 8 and scale 1.25, so a caster at x 4 lands at x 5. A caster at or beyond the
			// light's depth gets -1, which skips projection and scaling.
			float near = z0 - light_pos.z;
			float far = near - DistanceToPlane;
			scale_time = near / far;
			if(far <= 0)
				alpha_inv = -1;
		}
		
		if(shadow_manager.LightObject != null) {
			if(alpha_inv >= 0) {
				calc_pos.x = light_pos.x + (calc_pos.x - light_pos.x) * scale_time;
				calc_pos.y = light_pos.y + (calc_pos.y - light_pos.y) * scale_time;
			}
		} else {
			calc_pos.x += shadow_manager.ShadowShifting.x * DistanceToPlane;
			calc_pos.y += shadow_manager.ShadowShifting.y * DistanceToPlane;
		}

		// The shadow depth is z0 offset by ShadowSpaceDepth times the weight; with the -1 case the
		// offset is negative.
		calc_pos.z = z0 + shadow_manager.ShadowSpaceDepth * alpha_inv;
		shadow_pos = calc_pos;

		if(shadow_manager.LightObject != null && alpha_inv >= 0) {
			calc_scale.x = calc_scale.x * scale_time;
			calc_scale.y = calc_scale.y * scale_time;
		}
		calc_scale.z = 0;
		shadow_scale = calc_scale;

		shadow_calculated = true;
	}

	// 그림자 상태로 변환
	public void ToShadow(float z0, float alpha, Shadow2DManager shadow_manager) {
		if(!shadow_calculated)
			CalcShadowPosScale(z0, alpha, shadow_manager);
		
		transform.position = shadow_pos;
		transform.localScale = shadow_scale;
	}

	// 원래 상태로 변환
	public void FromShadow(bool reset = false) {
		transform.localPosition = save_pos;
		transform.localScale = save_scale;

		if(reset)
			shadow_calculated = false;
	}

	#endregion Methods

	#region Unity Methods

	void Start() {
		if(ShadowPlane != null) {
			ShadowPlane.AddCaster(this);
		}
	}

	void OnDestroy() {
		if(ShadowPlane != null) {
			ShadowPlane.RemoveCaster(this);
		}
	}

	#endregion Unity Methods

	#region Static Methods

	// 현재 시점의 객체의 폴리곤 클리핑을 계산한다
	static void UpdateBounds(ref Bounds bounds, ref int count, Matrix4x4 matrix, Transform tfm) {
		// Each object uses its skinned mesh if it has one, otherwise its mesh filter; then its
		// children are visited depth first into the same bounds and count.
		var smr = tfm.GetComponent<SkinnedMeshRenderer>();
		if(smr) {
			UpdateBounds(ref bounds, ref count, matrix, smr);
		} else {
			var filter = tfm.GetComponent<MeshFilter>();
			if(filter) {
				UpdateBounds(ref bounds, ref count, matrix, filter);
			}
		}
		for(int i = 0; i < tfm.childCount; i++) {
			var child = tfm.GetChild(i);
			UpdateBounds(ref bounds, ref count, matrix, child);
		}
	}

	#endregion Static Methods
}
