using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// A racing car: its engine and gears (the rules live in Drivetrain, which SimulateTime also runs
/// without a scene), the AI that drives opponents, and the model, sounds and effects that show it.
/// Before the start the car is in neutral (gear 0) and the throttle moves the revs; RaceStarted puts
/// it in first gear, after which it accelerates by itself and the driver only shifts and fires nitro.
/// </summary>
public class Car : MonoBehaviour
{
	public enum ShiftType
	{
		Early1,
		Early2,
		Early3,
		Good,
		Late,
		Perfect,
		VeryEarly,
	}

	// Revs per second in neutral with the throttle held and released.
	const float RevUpRate = 5000f;
	const float RevDownRate = 3000f;
	const float ShiftTime = 0.2f;
	const float LaunchTime = 1f;
	const float NitroBoost = 1.35f;
	const int AINitroGear = 3;
	// The AI shifts at goodRPM with this power or less and mid perfect window from MaxAIPower up.
	const float MinAIPower = 100f;
	const float MaxAIPower = 800f;
	// Acceleration in mph per second at full torque: AccelFactor * power^PowerExponent / speed, with
	// the speed taken as at least LowSpeed; e.g. power 110 pulls 21 mph/s off the line.
	const float AccelFactor = 17f;
	const float PowerExponent = 0.575f;
	const float LowSpeed = 12f;
	const float WheelDegreesPerMph = 78f;
	const float SimStep = 1f / 60f;

	public ImprovedAudioSource engineSound;
	public ImprovedAudioSource shiftSound;
	public ImprovedAudioSource nitroSound;
	public int tier;

	readonly Drivetrain drive = new Drivetrain();
	CarModel model;
	string modelId;

	public int GearNum { get { return drive.gear; } }
	public int MaxGear { get { return drive.gears == null ? 0 : drive.gears.Length; } }
	public float Speed { get { return drive.speed; } }
	public float Rpm { get { return drive.rpm; } }
	public CarGear CurrentGear { get { return drive.Gear; } }
	public bool IsShifting { get { return drive.shiftTimer > 0f; } }
	public bool HasNitro { get; private set; }
	public float NitroCurrentTime { get { return drive.nitroTime; } }
	public bool NitroOn { get { return drive.nitroOn; } }

	/// <summary>
	/// The revs of the last tick against the gear's thresholds (first gear in neutral); a shift
	/// leaves it as it was until the next tick, so right after ShiftUp it tells that shift's type.
	/// </summary>
	public ShiftType CurrentPotentialShiftType { get { return drive.potential; } }

	/// <summary>
	/// The race time in milliseconds of a car driven perfectly over the distance: revved to a perfect
	/// start, shifted perfectly, nitro fired as the AI fires it.
	/// </summary>
	public static int SimulateTime(StatGroup stats, EngineProfile profile, float powerMultiplier, int nitroLevel, RaceDistance distance)
	{
		var sim = new Drivetrain { power = stats.Power * powerMultiplier, aiQuality = 1f, nitroTime = NitroDuration(nitroLevel) };
		sim.SetEngine(profile);
		while (sim.potential != ShiftType.Perfect)
		{
			sim.Tick(SimStep);
		}
		sim.Launch();
		float miles = distance == RaceDistance.Half ? 0.5f : 0.25f;
		float time = 0f, covered = 0f;
		while (true)
		{
			float last = covered;
			sim.Tick(SimStep);
			covered += sim.speed / 3600f * SimStep;
			if (covered >= miles)
			{
				return (int)((time + Helper.ProgressWithinBounds(miles, last, covered) * SimStep) * 1000f);
			}
			time += SimStep;
		}
	}

	static float NitroDuration(int nitroLevel)
	{
		return nitroLevel > 0 ? 1.5f + 0.5f * nitroLevel : 0f;
	}

	public void Setup(StatGroup stats, string modelId, float powerMultiplier)
	{
		drive.power = stats.Power * powerMultiplier;
		this.modelId = modelId;
	}

	public void SetupEngine(EngineProfile profile)
	{
		drive.SetEngine(profile);
	}

	public void SetupModel(CarColorPreset colorOverride, string decalId, int mapTier, int tier, Color decalColor)
	{
		SpawnModel();
		model.Setup(colorOverride, decalId, true);
		model.SetDecalColor(decalColor);
		SetModelForRace(mapTier, tier);
	}

	/// <summary>
	/// The model as it comes, for cars whose look the race does not choose (daily races).
	/// </summary>
	public void SetupModel(int mapTier, int tier)
	{
		SpawnModel();
		model.Setup();
		SetModelForRace(mapTier, tier);
	}

	void SpawnModel()
	{
		model = CarModel.Spawn(modelId);
		model.transform.parent = transform;
		model.transform.ResetLocal();
	}

	void SetModelForRace(int mapTier, int tier)
	{
		model.SetPlate(mapTier);
		model.SetForRace(tier);
		model.ShowShadow();
	}

	/// <summary>
	/// The nitro level sets the nitro's burn time, and so whether the car has nitro and its sound.
	/// </summary>
	public void SetupAudio(int nitroLevel)
	{
		drive.nitroTime = NitroDuration(nitroLevel);
		HasNitro = drive.nitroTime > 0f;
	}

	/// <summary>
	/// From here the car revs, launches, shifts and fires its nitro by itself, the better the more
	/// power it has.
	/// </summary>
	public void SetupForAI()
	{
		drive.aiQuality = Mathf.InverseLerp(MinAIPower, MaxAIPower, drive.power);
	}

	public void SetPosition(float worldCoordStart)
	{
		transform.SetLocalPositionZ(worldCoordStart);
	}

	public void SetThrottle(bool pressed)
	{
		drive.throttle = pressed;
	}

	public void RevvingStarted()
	{
		engineSound.Play();
	}

	/// <summary>
	/// Launches in first gear; the revs at this moment give the start's type. A car that was never
	/// set up (the idle opponent of a solo race) stays where it is.
	/// </summary>
	public void RaceStarted()
	{
		if (MaxGear > 0)
		{
			drive.Launch();
			model.AnimateForStart();
		}
	}

	public bool ShiftUp()
	{
		return drive.ShiftUp();
	}

	public void StartNitro()
	{
		drive.StartNitro();
	}

	// The gear and nitro as the last tick in gear left them; the launch into first is no shift.
	int lastGear = 1;
	bool lastNitro;

	/// <summary>
	/// A race tick: the engine, then the model, sounds and effects for what changed since the last
	/// tick, the driver's shifts and nitro between ticks among it.
	/// </summary>
	public void Tick(float deltaTime, float raceTime)
	{
		Tick(deltaTime);

		if (GearNum == 0)
		{
			float rpmProgress = Mathf.InverseLerp(CurrentGear.minRPM, CurrentGear.maxRPM, Rpm);
			if (drive.throttle)
				model.AnimateForRevUp(rpmProgress);
			else
				model.AnimateForRevDown(rpmProgress);
			return;
		}

		// A late start spins the wheels through the launch.
		model.RotateWheels(Speed * WheelDegreesPerMph * deltaTime, drive.start == ShiftType.Late && raceTime < LaunchTime);
		model.SetEnvSpeed(Speed);
		if (GearNum != lastGear)
		{
			model.AnimateForGearShift();
			shiftSound.Play();
		}
		if (NitroOn && !lastNitro)
		{
			model.NitroEnabled();
			nitroSound.Play();
		}
		else if (!NitroOn && lastNitro)
		{
			model.NitroDisabled();
			nitroSound.Stop();
		}
		lastGear = GearNum;
		lastNitro = NitroOn;
	}

	/// <summary>
	/// The engine alone, as RaceControl's estimate of the opponent's finish runs it.
	/// </summary>
	public void Tick(float deltaTime)
	{
		drive.Tick(deltaTime);
	}

	public ShiftType GetStartShiftType()
	{
		return drive.start;
	}

	public bool HadPerfectStart()
	{
		return GearNum > 0 && drive.start == ShiftType.Perfect;
	}

	/// <summary>
	/// A perfect start and nothing but perfect shifts, at least one.
	/// </summary>
	public bool HadPerfectRun()
	{
		return HadPerfectStart() && drive.shifts.Count > 0 && GetPerfectShiftCount() == drive.shifts.Count;
	}

	public int GetPerfectShiftCount()
	{
		return drive.shifts.Count(shift => shift == ShiftType.Perfect);
	}

	public int GetLateShiftCount()
	{
		return drive.shifts.Count(shift => shift == ShiftType.Late);
	}

	/// <summary>
	/// VeryEarly and Early1 to Early3; Good shifts count as neither early nor perfect.
	/// </summary>
	public int GetEarlyShiftCount()
	{
		return drive.shifts.Count(shift => shift != ShiftType.Perfect && shift != ShiftType.Late && shift != ShiftType.Good);
	}

	/// <summary>
	/// The race rules of one car. In gear the speed grows by the power's pull (times the torque at
	/// the present revs, the launch's pull through the first second and the nitro's boost) up to the
	/// gear's top speed, and the revs follow the speed between the gear's minSpeed and maxSpeed.
	/// Torque is full from goodRPM to perfectMaxRPM, weaker below, and falls off above towards the
	/// limiter, so shifting in the perfect window is fastest.
	/// </summary>
	class Drivetrain
	{
		public CarGear[] gears;
		public float power;
		// Negative for a car that a player drives; 0 to 1 for the AI.
		public float aiQuality = -1f;
		public int gear;
		public float rpm;
		public float speed;
		public float shiftTimer;
		public float runTime;
		public float nitroTime;
		public bool throttle;
		public bool nitroOn;
		public ShiftType potential;
		public ShiftType start;
		public readonly List<ShiftType> shifts = new List<ShiftType>();

		// Indexed by ShiftType: the share of its speed that a shift keeps, and the launch's pull.
		readonly float[] keptSpeed = { 0.93f, 0.95f, 0.97f, 0.985f, 0.96f, 1f, 0.9f };
		readonly float[] launchPull = { 0.9f, 0.95f, 1f, 1.1f, 0.85f, 1.2f, 0.75f };

		public CarGear Gear { get { return gears[Mathf.Max(gear, 1) - 1]; } }

		float AITargetRPM {
			get { return Mathf.Lerp(Gear.goodRPM, (Gear.perfectRPM + Gear.perfectMaxRPM) / 2f, aiQuality); }
		}

		public void SetEngine(EngineProfile profile)
		{
			gears = profile.gears.Select(data => {
				var gear = new CarGear();
				gear.SetData(data);
				return gear;
			}).ToArray();
			rpm = gears[0].minRPM;
			potential = Classify(rpm);
		}

		public void Tick(float deltaTime)
		{
			if (gear == 0)
			{
				if (aiQuality >= 0f)
					throttle = rpm < AITargetRPM;
				rpm = Mathf.Clamp(rpm + (throttle ? RevUpRate : -RevDownRate) * deltaTime, Gear.minRPM, Gear.maxRPM);
			}
			else
			{
				if (shiftTimer > 0f)
					shiftTimer -= deltaTime;
				else
					speed = Mathf.Min(speed + Acceleration() * deltaTime, Gear.maxSpeed);

				runTime += deltaTime;
				if (nitroOn)
				{
					nitroTime = Mathf.Max(nitroTime - deltaTime, 0f);
					nitroOn = nitroTime > 0f;
				}
				rpm = RpmAt(speed);

				if (aiQuality >= 0f && rpm >= AITargetRPM && ShiftUp() && gear == AINitroGear)
					StartNitro();
			}
			potential = Classify(rpm);
		}

		float Acceleration()
		{
			CarGear g = Gear;
			float torque = rpm <= g.perfectMaxRPM
				? Mathf.Lerp(0.7f, 1f, rpm / g.goodRPM)
				: Mathf.Lerp(1f, 0.5f, Mathf.InverseLerp(g.perfectMaxRPM, g.maxRPM, rpm));
			float boost = (runTime < LaunchTime ? launchPull[(int)start] : 1f) * (nitroOn ? NitroBoost : 1f);
			return AccelFactor * Mathf.Pow(power, PowerExponent) / Mathf.Max(speed, LowSpeed) * torque * boost;
		}

		float RpmAt(float atSpeed)
		{
			CarGear g = Gear;
			return Mathf.Clamp(g.minRPM + (atSpeed - g.minSpeed) / (g.maxSpeed - g.minSpeed) * (g.maxRPM - g.minRPM), 0f, g.maxRPM);
		}

		public ShiftType Classify(float revs)
		{
			CarGear g = Gear;
			if (revs < g.earlyRPM)
				return ShiftType.VeryEarly;
			if (revs < g.goodRPM)
				return ShiftType.Early1 + (int)(3f * (revs - g.earlyRPM) / (g.goodRPM - g.earlyRPM));
			if (revs < g.perfectRPM)
				return ShiftType.Good;
			return revs <= g.perfectMaxRPM ? ShiftType.Perfect : ShiftType.Late;
		}

		public void Launch()
		{
			start = Classify(rpm);
			gear = 1;
			speed = 0f;
			runTime = 0f;
			rpm = RpmAt(speed);
		}

		/// <summary>
		/// Not in neutral, in top gear or during a shift. The speed kept depends on the shift's type.
		/// </summary>
		public bool ShiftUp()
		{
			if (gear == 0 || gear >= gears.Length || shiftTimer > 0f)
				return false;

			ShiftType type = Classify(rpm);
			shifts.Add(type);
			speed *= keptSpeed[(int)type];
			gear++;
			shiftTimer = ShiftTime;
			rpm = RpmAt(speed);
			return true;
		}

		public void StartNitro()
		{
			nitroOn = gear > 0 && nitroTime > 0f;
		}
	}
}
