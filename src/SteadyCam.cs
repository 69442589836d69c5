using UnityEngine;

/// <summary>
/// Hand-held camera motion: while enabled, the object's local position and rotation sway around where
/// they were when it was enabled, by two unrelated sine waves per axis; disabling puts it back. The
/// intro cameras sway gently, and the race camera shakes hard with it while the nitro fires.
/// </summary>
public class SteadyCam : MonoBehaviour
{
	public float positionAmplitude = 0.05f;
	public float rotationAmplitude = 0.5f;
	public float frequency = 1f;

	Vector3 basePosition;
	Vector3 baseEuler;
	float phase;

	void OnEnable()
	{
		basePosition = transform.localPosition;
		baseEuler = transform.localEulerAngles;
		phase = 0f;
	}

	void Update()
	{
		phase += Time.deltaTime * frequency;
		float x = (Mathf.Sin(phase * 1.3f) + Mathf.Sin(phase * 2.9f)) * 0.5f;
		float y = (Mathf.Sin(phase * 1.7f) + Mathf.Sin(phase * 3.1f)) * 0.5f;
		transform.localPosition = basePosition + new Vector3(x, y, 0f) * positionAmplitude;
		transform.localEulerAngles = baseEuler + new Vector3(y, x, 0f) * rotationAmplitude;
	}

	void OnDisable()
	{
		transform.localPosition = basePosition;
		transform.localEulerAngles = baseEuler;
	}
}
