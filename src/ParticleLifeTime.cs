using UnityEngine;

/// <summary>
/// Keeps a car's dust from running past the end of the road: CarModel sets toEndDistance every frame,
/// and the particle systems under this object emit only while it is above stopDistance.
/// </summary>
public class ParticleLifeTime : MonoBehaviour
{
	public float toEndDistance;
	public float stopDistance;

	ParticleSystem[] systems;

	void Awake()
	{
		systems = GetComponentsInChildren<ParticleSystem>();
	}

	void Update()
	{
		bool emit = toEndDistance > stopDistance;
		foreach (ParticleSystem system in systems)
		{
			if (emit && !system.isPlaying)
			{
				system.Play();
			}
			else if (!emit && system.isPlaying)
			{
				system.Stop();
			}
		}
	}
}
