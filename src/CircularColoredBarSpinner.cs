/*
 * Spins the object and runs a four-second cycle on the sibling CircularColoredBar: three segments
 * fill in turn, then the first drains.
 */
using UnityEngine;

public class CircularColoredBarSpinner : MonoBehaviour
{
	private CircularColoredBar coloredBar;
	public float speed = 1.0f;

	private float time;

	void Awake()
	{
		coloredBar = GetComponent<CircularColoredBar>();
	}

	void Update()
	{
		time += Time.deltaTime * speed;

		// At speed 1 this turns the object 60 degrees per second.
		transform.Rotate(0.0f, 0.0f, speed * Time.deltaTime * 60.0f);

		float a = 0.0f;
		float b = 0.0f;
		float c = 0.0f;

		// Example: time 2.5 gives a=1, b=1, c=0.5, so Set(0, 0, 0, 0.5).
		if(time >= 0.0f && time < 1.0f)
		{
			a = time;
		}
		else if(time >= 1.0f && time < 2.0f)
		{
			a = 1.0f;
			b = time - 1.0f;
		}
		else if(time >= 2.0f && time < 3.0f)
		{
			a = 1.0f;
			b = 1.0f;
			c = time - 2.0f;
		}
		else if(time >= 3.0f && time < 4.0f)
		{
			a = 1.0f - (time - 3.0f);
		}
		else
		{
			// At 4 or more the cycle restarts, and this frame all three values stay 0.
			time = 0.0f;
		}

		coloredBar.Set(0.0f, 1.0f - a, 1.0f - b, 1.0f - c);
	}
}
