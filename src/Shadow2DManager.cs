using System;
using System.Collections.Generic;
using Beldero.Utils;
using UnityEngine;

/// <summary>
/// Each frame configures one orthographic shadow camera per plane and, in filter mode, slices the
/// main camera's depth range between planes.
/// </summary>
public class Shadow2DManager: MonoBehaviourSingleton<Shadow2DManager> {
	#region Variables

	[HideInInspector]
	public List<Shadow2DPlane> Planes = new List<Shadow2DPlane>(); // 그림자를 출력하는 평면들

	float farClipDistance = -1.0f; // 원래의 원거리면 값
	CameraClearFlags clear_flags = CameraClearFlags.Color; // 원래의 화면 청소 색상

	public float ShadowSpaceDepth = 0.01f; // 그림자를 출력하는 평면의 z값 - 레이어 별 차이
	public float ShadowFading = 0; // 평면의 z값과 그림자의 z값의 차이에 따른 흐려짐의 정도
	public Vector2 ShadowShifting = Vector2.one; // 원근에 따른 그림자의 길이
	public Transform LightObject; // 빛의 근원 위치

	public LayerMask ShadowLayers = -1; // 그림자를 렌더링하는 레이어

	class PlaneSlice { // 추상화된 평면
		public Shadow2DPlane plane; // 평면
		public Camera slice_cam; // 배경화면을 npot으로 재렌더할 평면별 카메라
	}
	List<PlaneSlice> PlaneSlices = new List<PlaneSlice>();

	bool WasFilter; // 이펙트 방식이였는가? (이전 프레임값)
	public bool AsFilter; // 이펙트 방식으로 적용할 것인가?
	public Shader FilterShader; // 배경화면 재렌더를 위한 필터 쉐이더
	public Shader AlphaClearShader; // 투명값을 리셋하기 위한 쉐이더
	public Shader PlaneShader;
	public Shader CasterShader;
	public string CasterShaderTag;

	Material AlphaClearMaterial;

	#endregion Variables

	#region Methods

	public void AddPlane(Shadow2DPlane plane) { // 평면을 추가하면 이 함수를 호출
		Planes.Add(plane);
	}

	public void RemovePlane(Shadow2DPlane plane) { // 평면을 제거하면 이 함수를 호출
		Planes.Remove(plane);
	}

	Camera CreateSliceCamera() { // 잘린 평면별 카메라를 생성
		var obj = new GameObject("SliceCamera");
		obj.transform.ResetToParent(transform);
		return obj.AddComponent<Camera>();
	}
	void LateUpdate() { // 핵심, 그림자 평면 렌더링
		if(AlphaClearMaterial == null) {
			AlphaClearMaterial = new Material(AlphaClearShader);
		}
		var cam = Camera.main;
		var main_pos = cam.transform.position; // 메인 카메라의 좌표
		var main_rot = cam.transform.rotation; // 메인 카메라의 방향
		// near/far
		float nearPlane, farPlane;
		if(AsFilter) {
			// Saves the main camera's own settings only on entering filter mode, since filter mode
			// overwrites them.
			if(!WasFilter) { // 원래 이펙트모드가 아니였을 경우 원래 원거리면값과 화면 청소 색상을 저장
				clear_flags = cam.clearFlags;
				farClipDistance = cam.farClipPlane;
			}
			nearPlane = main_pos.z + cam.nearClipPlane;
			farPlane = main_pos.z + farClipDistance;
		} else {
			// Leaving filter mode restores what was saved.
			if(WasFilter) {
				cam.clearFlags = clear_flags;
				cam.farClipPlane = farClipDistance;
			}
			nearPlane = main_pos.z + cam.nearClipPlane;
			farPlane = main_pos.z + cam.farClipPlane;
		}
		WasFilter = AsFilter;
		// 평면들을 정렬(먼 배경에 그림자가 출력되지 않는 것을 방지)
		Planes.Sort((Shadow2DPlane p0, Shadow2DPlane p1) =>
			-p0.transform.position.z.CompareTo(p1.transform.position.z));

		int plane_count = 0;
		for(int i_src = 0; i_src < Planes.Count; i_src++) {
			var plane = Planes[i_src];
			if(!plane.UpdatePlane(this, nearPlane, farPlane)) // 존재해야 할 평면들의 갯수만큼 PlaneSlices를 채운다
				continue;
			// Slices are reused across frames and only grow; surplus ones are disabled below.
			if(PlaneSlices.Count <= plane_count) {
				PlaneSlices.Add(new PlaneSlice());
			}
			var slice = PlaneSlices[plane_count];
			slice.plane = plane;
			plane_count++;
		}
		for(int i_src = plane_count; i_src < PlaneSlices.Count; i_src++) {
			var slice = PlaneSlices[i_src];
			slice.plane = null;
			if(slice.slice_cam != null) {
				slice.slice_cam.enabled = false;
			}
		}
		// Slices walk from the far clip forward; each plane's z becomes the far end of the next
		// slice.
		// With no plane, plane_zmax stays at the far clip so the main camera draws the whole range.
		float plane_zmax = farPlane, plane_zmin = farPlane;
		for(int i_src = 0; i_src < plane_count; i_src++) {
			var i_inv = plane_count - (i_src + 1);
			var slice = PlaneSlices[i_src];
			var shadow_cam = slice.plane.cam;
			shadow_cam.backgroundColor = Color.clear;
			shadow_cam.clearFlags = AsFilter ? CameraClearFlags.Nothing : CameraClearFlags.Color;
			shadow_cam.cullingMask = ShadowLayers;
			shadow_cam.nearClipPlane = 0;
			shadow_cam.farClipPlane = ShadowSpaceDepth;
			shadow_cam.orthographic = true;
			shadow_cam.orthographicSize = cam.orthographicSize;
			shadow_cam.aspect = cam.aspect;
			if(AsFilter) {
				shadow_cam.rect = cam.rect;
			}
			// Depths fall between camera depth minus one and the camera depth, so farther planes
			// render first and the main camera last.
			shadow_cam.depth = cam.depth - (float)(i_inv + 1) / (plane_count + 1);

			var shader = slice.plane.CasterShader;
			if(shader == null)
				shader = CasterShader;
			var tag = slice.plane.CasterShaderTag;
			if(string.IsNullOrEmpty(tag))
				tag = CasterShaderTag;
			// A plane's own shader or tag overrides the manager defaults.
			if(shader != null || !string.IsNullOrEmpty(tag)) {
				shadow_cam.SetReplacementShader(shader, tag);
			} else {
				shadow_cam.ResetReplacementShader();
			}
			
			plane_zmax = shadow_cam.transform.position.z;
			
			var slice_cam = slice.slice_cam;
			if(AsFilter) {
				if(slice_cam == null) {
					slice_cam = CreateSliceCamera(); // 잘린 평면별 카메라를 생성하고 투명 리셋을 위한 Alpha컴포넌트를 붙임
					slice.slice_cam = slice_cam;

					var alpha = slice_cam.gameObject.AddComponent<Shadow2DAlphaClearer>();
					alpha.AlphaClearMaterial = AlphaClearMaterial;
				}
				slice_cam.transform.position = main_pos;
				slice_cam.transform.rotation = main_rot;
				slice_cam.enabled = true;
				slice_cam.backgroundColor = cam.backgroundColor;
				// Only the first, farthest slice clears the screen; the others draw over it.
				slice_cam.clearFlags = i_src == 0 ? clear_flags : CameraClearFlags.Nothing;
				slice_cam.cullingMask = cam.cullingMask;
				slice_cam.nearClipPlane = plane_zmax - main_pos.z;
				slice_cam.farClipPlane = plane_zmin - main_pos.z;
				slice_cam.orthographic = true;
				slice_cam.orthographicSize = cam.orthographicSize;
				slice_cam.aspect = cam.aspect;
				slice_cam.rect = cam.rect;
				// The extra half step places each background slice just before its plane's shadow
				// camera.
				slice_cam.depth = cam.depth - (float)(i_inv + 1.5) / (plane_count + 1);
			} else {
				if(slice_cam != null) {
					slice_cam.enabled = false;
				}
			}
			plane_zmin = plane_zmax;
		}
		if(AsFilter) {
			// The main camera clears the screen itself when no slice did.
			cam.clearFlags = plane_count > 0 ? CameraClearFlags.Nothing : clear_flags;
			// The main camera draws only what lies in front of the nearest plane.
			cam.farClipPlane = plane_zmax - main_pos.z;
		}
	}
	
	#endregion Methods
}
