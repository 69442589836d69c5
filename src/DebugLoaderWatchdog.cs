using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Watches a race load: it lives across the scene switches and logs an error if the loader that
/// spawned it has not killed it within Timeout seconds of real time, that is, if the load hangs.
/// </summary>
public class DebugLoaderWatchdog : MonoBehaviour
{
	const float Timeout = 30f;

	float elapsed;
	bool reported;

	void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}

	void Update()
	{
		elapsed += Time.unscaledDeltaTime;
		if (!reported && elapsed > Timeout)
		{
			reported = true;
			Debug.LogError("[" + name + "] The race load has not finished after " + Timeout + " s, in scene " + SceneManager.GetActiveScene().name);
		}
	}

	public void Kill()
	{
		Destroy(gameObject);
	}
}
