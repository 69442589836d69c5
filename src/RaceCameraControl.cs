/*
 * Sequences the race cameras: timed intro shots, a lerped chase into the standard camera, and
 * switches among the standard, close and end cameras. PlayCameras schedules one SwitchIntroCamera
 * call per intro entry, and each call shows the next entry and advances index, so index - 1 is the
 * shot on screen. CountdownStarted and AfterDelay read that shot and need at least one to have
 * been shown. StartChasingMainCam hands that shot to a CameraLerper, and when the lerp finishes
 * the standard camera is switched on.
 */
using UnityEngine;
using System;

public class RaceCameraControl : MonoBehaviour
{	
	[Serializable]
	public class CameraWithTime
	{
		public GameObject cameraRoot;
		
		public Camera camera;
		
		public float time;

		public void SetActive(bool active)
		{
			if (!cameraRoot)
			{
				camera.gameObject.SetActive(active);
			}
			else
			{
				cameraRoot.SetActive(active);
			}
		}
	}

	public RaceControl control;

	public CameraWithTime[] introCameras;
	
	private int index;

	public RaceCamera standardCamera;

	public RaceCamera standardCloseCamera;

	public RaceEndCamera endCamera;

	public RaceEndCamera altEndCamera;

	public float endCameraSoloDistance;

	public string revCameraTriggerName;
	public string revCameraTriggerNameMonster;

	public float endCameraDistance = 10.0f;

	public float endCameraDistanceDelta = 5.0f;

	public AnimationCurve mainCamChaseCurve;
	public AnimationCurve mainCamChaseRotationCurve;
	public AnimationCurve mainCamEaseCurve;

	public float mainCamChaseDelay = 1.0f;

	public float mainCamChaseTime = 1.0f;
	
	public Transform startPivot;

	private float startChaseMultiplier = 1.0f;

	public GameObject lightObject;
	
	private void Awake()
	{
		// Every camera starts hidden, so only the cameras that the sequence switches in are ever
		// seen.
		for (int i = 0; i < introCameras.Length; i++)
		{
			introCameras[i].SetActive(false);
		}

		standardCamera.SetActive(false);

		if (endCamera)
		{
			endCamera.SetActive(false);
		}

		if (altEndCamera)
		{
			altEndCamera.SetActive(false);
		}
	}

	private void Start()
	{
		standardCamera.Init();

		if (standardCloseCamera)
		{
			standardCloseCamera.SetActive(false);
		}
	}

	public void SetupStartCam(Vector3 startPos)
	{
		if (!startPivot)
		{
			startPivot = transform.Find("StartPivot");
		}
		startPivot.SetPositionXZ(startPos);
	}

	public void SetStartChaseMult(float mult)
	{
		this.startChaseMultiplier = mult;
	}

	public void SetupEndCam(Transform target, float endCoord)
	{
		if (endCamera)
		{
			endCamera.RefreshPosition();
		}

		if (altEndCamera)
		{
			altEndCamera.RefreshPosition();
		}
	}

	public void PlayCameras()
	{
		for (int i = 0; i < introCameras.Length; i++)
		{
			// Each time counts from this call, and every invocation shows the next array entry, so
			// times 0, 2 and 5 show entries 0, 1 and 2 at those seconds.
			this.Invoke(SwitchIntroCamera, introCameras[i].time);
		}
	}

	private void SwitchIntroCamera()
	{
		if (index > 0)
		{
			introCameras[index - 1].SetActive(false);
		}

		introCameras[index].SetActive(true);

		// An intro shot whose camera depth is below zero signals that the intro is finished.
		if (introCameras[index].camera.depth < 0.0f)
		{
			IntroAnimFinished();
		}

		int carIdParsed;
		if (Int32.TryParse(control.player.carId, out carIdParsed) && carIdParsed >= 76)
		{
			// In this branch the animator state is named from the one-based position, so index 1
			// plays "intro2Monster"; at index 2 the animator is taken from cameraRoot instead of
			// from the camera.
			if (index == 2)
			{
				introCameras[index].cameraRoot.gameObject.GetComponent<Animator> ().Play ("intro" + (index + 1).ToString() + "Monster");
			}
			else
			{
				introCameras[index].camera.gameObject.GetComponent<Animator> ().Play ("intro" + (index + 1).ToString() + "Monster");
			}
		}

		index++;
	}

	public void RaceWillStart()
	{
	}

	public void IntroAnimFinished()
	{
		control.IntroCamerasFinished();
		
		if (lightObject)
		{
			lightObject.SetActive(true);
		}
	}

	public void StartCameraEnded()
	{
		standardCamera.SetActive(true);
		
		// This cancels every pending Invoke on this component, including remaining intro switches
		// and a scheduled AfterDelay.
		CancelInvoke();
	}

	public void CountdownStarted()
	{
		var cam = introCameras[index - 1].camera;
		
		var anim = cam.GetComponentInParent<Animator>();
		
		if (!anim)
		{
			anim = cam.GetComponent<Animator>();
		}

		if (anim)
		{
			int carIdParsed;
			if (Int32.TryParse(control.player.carId, out carIdParsed) && carIdParsed >= 76)
			{
				anim.SetTrigger(revCameraTriggerNameMonster);
			}
			else
			{	
				anim.SetTrigger(revCameraTriggerName);
			}
		}
	}

	public void StartChasingMainCam()
	{
		// startChaseMultiplier scales both this delay and the chase duration, so a value of 0.5
		// halves each.
		this.Invoke(AfterDelay, mainCamChaseDelay * startChaseMultiplier);
	}

	private void AfterDelay()
	{
		var cam = introCameras[index - 1].camera;

		introCameras[index - 1].SetActive(false);

		// The SteadyCam is turned off before the lerper takes over moving this camera.
		var steady = cam.GetComponent<SteadyCam>();

		if (steady)
		{
			steady.enabled = false;
		}

		var lerper = gameObject.AddComponent<CameraLerper>();
		lerper.StartLerping(cam, standardCamera.cam, mainCamChaseTime * this.startChaseMultiplier, ChasingMainCamFinished, mainCamChaseCurve, mainCamChaseRotationCurve, mainCamEaseCurve);
	}

	private void DisableAnim()
	{
		var anim = introCameras[index - 1].camera.GetComponent<Animator>();

		if (!anim)
		{
			anim = introCameras[index - 1].camera.GetComponentInParent<Animator>();
		}

		if (anim)
		{
			anim.enabled = false;
		}
	}

	private void ChasingMainCamFinished()
	{
		SwitchToStandardCam();
	}

	public void SkipIntroCams()
	{
		this.CancelInvoke(SwitchIntroCamera);

		if (index > 0)
		{
			introCameras[index - 1].SetActive(false);
		}

		// This jumps straight to the last intro shot and sets index past the end, so index - 1
		// still names the shot on screen.
		introCameras[introCameras.Length - 1].SetActive(true);

		int carIdParsed;
		if (Int32.TryParse(control.player.carId, out carIdParsed) && carIdParsed >= 76)
		{	
			introCameras[2].cameraRoot.gameObject.GetComponent<Animator> ().Play ("intro3Monster");
		}

		index = introCameras.Length;

		IntroAnimFinished();
	}

	public void SwitchToStandardCam()
	{
		if (!standardCamera.IsActive())
		{
			standardCamera.SetActive(true);

			if (standardCloseCamera)
			{
				standardCloseCamera.SetActive(false);
			}
		}
	}

	public void SwitchToStandardCloseCam()
	{
		if (!standardCloseCamera.IsActive())
		{
			standardCamera.SetActive(false);
			standardCloseCamera.SetActive(true);
		}
	}

	public void SwitchToEndCam()
	{
		if (endCamera && !endCamera.IsActive())
		{
			standardCamera.SetActive(false);

			if (standardCloseCamera)
			{
				standardCloseCamera.SetActive(false);
			}
			
			endCamera.SetActive(true);

			if (endCamera)
			{
				endCamera.ForceTimescale();
			}
		}
	}

	public void SwitchToAltEndCam()
	{
		if (altEndCamera && !altEndCamera.IsActive())
		{
			standardCamera.SetActive(false);
			
			if (standardCloseCamera)
			{
				standardCloseCamera.SetActive(false);
			}
			
			altEndCamera.SetActive(true);
		}
		else
		{
			// This branch runs when there is no alt end camera or it is already active; a copy of
			// the standard camera is spawned to coast forward instead.
			standardCamera.SetActive(false);
			
			if (standardCloseCamera)
			{
				standardCloseCamera.SetActive(false);
			}
			
			standardCamera.SpawnEndCamera();
		}
	}

	public Camera GetBadgeCamera()
	{
		// With a single intro shot, the camera tagged as main is used instead of the last shot.
		if (introCameras.Length == 1)
		{
			return Camera.main;
		}

		return introCameras[introCameras.Length - 1].camera;
	}

	string GetTag()
	{
		return "[RaceCameras] ";
	}
}
