using UnityEngine;

/// <summary>
/// The nitro gauge: its bar shrinks with the nitro the car has left, and its flame shows while the
/// nitro burns. Hidden for a car without nitro.
/// </summary>
public class RaceNitro : MonoBehaviour
{
	public Transform bar;
	public GameObject flame;

	Car car;
	float fullTime;

	public void SetCar(Car car)
	{
		this.car = car;
		fullTime = car.NitroCurrentTime;
		gameObject.SetActive(car.HasNitro);
	}

	public void NitroStarted()
	{
		flame.SetActive(true);
	}

	public void NitroStopped()
	{
		flame.SetActive(false);
	}

	void Update()
	{
		Vector3 scale = bar.localScale;
		scale.x = car.NitroCurrentTime / fullTime;
		bar.localScale = scale;
	}
}
