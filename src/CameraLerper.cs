using System;
using UnityEngine;

/// <summary>
/// Blends the view from one camera to another that may be moving: a camera of its own flies from
/// where the first camera was to where the second is on each frame, position and rotation each along
/// their curve over the eased time. When the time is up it removes itself and calls back, for the
/// second camera to take over.
/// </summary>
public class CameraLerper : MonoBehaviour
{
	Camera lerpCamera;
	Camera to;
	TransformSnapshot from;
	float fromFieldOfView;
	float duration;
	float elapsed;
	Action onFinished;
	AnimationCurve positionCurve;
	AnimationCurve rotationCurve;
	AnimationCurve easeCurve;

	public void StartLerping(Camera from, Camera to, float duration, Action onFinished, AnimationCurve positionCurve, AnimationCurve rotationCurve, AnimationCurve easeCurve)
	{
		this.from = new TransformSnapshot { position = from.transform.position, eulerRotation = from.transform.eulerAngles };
		fromFieldOfView = from.fieldOfView;
		this.to = to;
		this.duration = duration;
		this.onFinished = onFinished;
		this.positionCurve = positionCurve;
		this.rotationCurve = rotationCurve;
		this.easeCurve = easeCurve;

		lerpCamera = new GameObject("LerpCamera").AddComponent<Camera>();
		lerpCamera.CopyFrom(from);
		lerpCamera.gameObject.AddComponent<AudioListener>();
	}

	void LateUpdate()
	{
		elapsed += Time.deltaTime;
		float t = easeCurve.Evaluate(elapsed >= duration ? 1f : elapsed / duration);
		float moved = positionCurve.Evaluate(t);

		lerpCamera.transform.position = Vector3.Lerp(from.position, to.transform.position, moved);
		lerpCamera.transform.rotation = Quaternion.Lerp(Quaternion.Euler(from.eulerRotation), to.transform.rotation, rotationCurve.Evaluate(t));
		lerpCamera.fieldOfView = Mathf.Lerp(fromFieldOfView, to.fieldOfView, moved);

		if (elapsed >= duration)
		{
			Destroy(lerpCamera.gameObject);
			Destroy(this);
			onFinished();
		}
	}
}
