/// <summary>
/// How far the player is with the current boss of a tier: races won against it out of its races,
/// and whether it is the tier's last boss.
/// </summary>
public class BossCompletion
{
	public int currentStep;

	public int totalSteps;

	public bool isLast;
}
