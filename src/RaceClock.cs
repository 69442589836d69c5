using UnityEngine;

/// <summary>
/// The rev counter: the arrow shows the focused car's revs on the dial (turning from zeroAngle at no
/// revs to fullAngle at the gear's maxRPM), the perfect point sits on the dial's rim at the middle of
/// the gear's perfect window, and the gear display shows the gear, N before the start.
/// </summary>
public class RaceClock : MonoBehaviour
{
	public Transform arrow;
	public Transform perfectPoint;
	public TextMesh gearDisplay;
	public GameObject tooFastMark;

	public float radius = 1f;
	public float zeroAngle = 120f;
	public float fullAngle = -120f;
	// Degrees per second at which the arrow falls after a shift, instead of jumping.
	public float arrowSpeed = 600f;

	Car car;
	float arrowAngle;
	bool useArrowSpeed;

	public void SetCar(Car car)
	{
		this.car = car;
		GearShifted();
		ForceRefreshArrow();
	}

	public void RaceStarted()
	{
		GearShifted();
	}

	public void GearShifted()
	{
		CarGear gear = car.CurrentGear;
		float angle = AngleOf((gear.perfectRPM + gear.perfectMaxRPM) / 2f) * Mathf.Deg2Rad;
		perfectPoint.localPosition = new Vector3(-Mathf.Sin(angle), Mathf.Cos(angle), 0f) * radius;
		gearDisplay.text = car.GearNum == 0 ? "N" : car.GearNum.ToString();
	}

	public void UseArrowSpeed()
	{
		useArrowSpeed = true;
	}

	public void ForceRefreshArrow()
	{
		useArrowSpeed = false;
		SetArrow(AngleOf(car.Rpm));
	}

	public void TutorialShiftedTooFast()
	{
		tooFastMark.SetActive(true);
	}

	public void TutorialNoticeEnded()
	{
		tooFastMark.SetActive(false);
	}

	void Update()
	{
		float target = AngleOf(car.Rpm);
		if (useArrowSpeed)
		{
			target = Mathf.MoveTowards(arrowAngle, target, arrowSpeed * Time.deltaTime);
			useArrowSpeed = !Mathf.Approximately(target, AngleOf(car.Rpm));
		}
		SetArrow(target);
	}

	float AngleOf(float rpm)
	{
		return Mathf.Lerp(zeroAngle, fullAngle, rpm / car.CurrentGear.maxRPM);
	}

	void SetArrow(float angle)
	{
		arrowAngle = angle;
		arrow.localEulerAngles = new Vector3(0f, 0f, angle);
	}
}
