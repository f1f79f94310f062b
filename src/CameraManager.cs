/*
 * Wraps the ProCamera2D components on the main camera so game code can follow the scene's camera
 * target, start or pause the cinematic sequence, and run a repeating shake. Awake caches the
 * components, so Init, SetCinematics and SetCameraShake rely on it having run first. Init
 * registers the same target with both the follow camera and the cinematics.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Com.LuisPedroFonseca.ProCamera2D;

public class CameraManager : MonoBehaviour {
	[HideInInspector]
	public ProCamera2D proCamera;
	private ProCamera2DForwardFocus proCameraForwardFocus;
	[HideInInspector]
	public ProCamera2DCinematics cinematics;
	[HideInInspector]
	public ProCamera2DShake cameraShake;
	private Coroutine cameraShake_cor;

	void Awake() {
		proCamera = Camera.main.GetComponent<ProCamera2D>();
		proCameraForwardFocus = proCamera.GetComponent<ProCamera2DForwardFocus>();
		cinematics = proCamera.GetComponent<ProCamera2DCinematics>();
		cameraShake = proCamera.GetComponent<ProCamera2DShake>();
	}

	void Start () {
		proCamera.FollowHorizontal = false;
	}

	public void Init(){
		proCamera.AddCameraTarget(GameManager.Instance.gameScene.cameraTarget, 1, 1, 0);
		cinematics.AddCinematicTarget(GameManager.Instance.gameScene.cameraTarget, 1f, 0f, 1f, EaseType.EaseOut);
	}

	// Update is called once per frame
	void Update () {
		
	}

	/// <summary>
	/// 镜头剧情控制
	/// </summary>
	/// <param name="_state">If set to <c>true</c> _state.</param>
	public void SetCinematics(bool _state = true) {
		if (_state) {
			cinematics.Play();
		} else {
			cinematics.Pause();
		}
	}

	/// <summary>
	/// 震动控制
	/// </summary>
	/// <param name="_enable">If set to <c>true</c> _enable.</param>
	public void SetCameraShake(bool _enable = true){
		// Stopping any running loop first keeps at most one shake coroutine alive. Calling with
		// false only stops it.
		if (cameraShake_cor != null) StopCoroutine(cameraShake_cor);
		if (_enable){
			cameraShake_cor = StartCoroutine(CameraShake());
		}
	}

	/// <summary>
	/// Never ends by itself: it triggers one shake every half second until SetCameraShake stops the
	/// coroutine.
	/// </summary>
	IEnumerator CameraShake(){
		while (true)
		{
			cameraShake.Shake();
			yield return new WaitForSeconds(0.5f);
		}
	}
}
