using DG.Tweening;
using UnityEngine;

/// <summary>
/// The rewards of a race on the results screen: base cash, the ideal shift and ideal start bonuses,
/// the decal bonus and premium currency, each counting up from zero in turn.
/// </summary>
public class ResultsRewards : MonoBehaviour
{
	public TextMesh baseCashDisplay, idealShiftCashDisplay, idealStartCashDisplay, decalCashDisplay, premiumDisplay;

	TextMesh[] displays;
	int[] values;
	Sequence sequence;

	/// <summary>
	/// The counters share the duration: each rolls up in its own slice of it, in the order above.
	/// </summary>
	public void SetAnimated(int baseCash, int idealShiftCash, int idealStartCash, int decalCash, int premium, float duration)
	{
		displays = new[] { baseCashDisplay, idealShiftCashDisplay, idealStartCashDisplay, decalCashDisplay, premiumDisplay };
		values = new[] { baseCash, idealShiftCash, idealStartCash, decalCash, premium };

		sequence.Kill();
		sequence = DOTween.Sequence();
		for (int i = 0; i < displays.Length; i++)
		{
			int index = i;
			SetValue(index, 0);
			sequence.Append(DOTween.To(x => SetValue(index, (int)x), 0, values[index], duration / displays.Length));
		}
	}

	public void ForceFinish()
	{
		sequence.Kill();
		for (int i = 0; i < displays.Length; i++)
			SetValue(i, values[i]);
	}

	public void SetActive(bool active)
	{
		gameObject.SetActive(active);
	}

	void SetValue(int index, int value)
	{
		displays[index].text = value.ToString("n0", FormatHelper.numberFormatter);
	}
}
