/*
 * Shows one racer's finished-race panel: an info badge, the total time, the finish speed, the
 * times to 60 and 100, and a win or lose plate. SetRaceResult fills the texts and stores the total
 * time. StartAnimation then records each group's resting transform, moves or scales the groups
 * away and tweens them back, counting the time up from zero.
 */
using UnityEngine;
using DG.Tweening;

public class ResultsRacerInfo : MonoBehaviour {

	public RacerInfoBadge infoBadge;
	public TextMesh totalTimeDisplay, finishSpeedDisplay, timeTo60Display, timeTo100Display;
	public Renderer[] labelRenderers;
	public SpriteRenderer clockPic, resultPlate;
	
	public Sprite winnerPlateSprite, loserPlateSprite;
	
	public Transform divider, timeGroup, statsGroup, resultGroup;
	
	/// <summary>
	/// Resting transforms, read from the current transforms each time StartAnimation runs.
	/// </summary>
	Vector3 timeGroupInitialPosition, statsGroupInitialPosition, resultGroupInitialScale;
	
	int totalTime;
	
	void Init() {
		timeGroupInitialPosition = timeGroup.localPosition;
		statsGroupInitialPosition = statsGroup.localPosition;
		resultGroupInitialScale = resultGroup.localScale;
		UpdateCutoffThreshold();
	}

	public void SetRacer(string name, string carName, int rating, int tier) {
		infoBadge.Set(name, carName, rating, tier);
	}

	public void SetPolice() {
		infoBadge.SetForPolice();
	}

	public void SetCriminal(int index) {
		infoBadge.SetForCriminal(index);
	}

	public void SetBoss(Sprite sprite) {
		infoBadge.SetForBoss(sprite);
	}
	
	/// <summary>
	/// Writes the divider's world y into the _CutoffY property of every listed text, picture and
	/// label material.
	/// </summary>
	void UpdateCutoffThreshold() {
		float cutoffY = divider.position.y;
		
		totalTimeDisplay.GetComponent<Renderer>().material.SetFloat("_CutoffY", cutoffY);
		clockPic.material.SetFloat("_CutoffY", cutoffY);
		finishSpeedDisplay.GetComponent<Renderer>().material.SetFloat("_CutoffY", cutoffY);
		timeTo60Display.GetComponent<Renderer>().material.SetFloat("_CutoffY", cutoffY);
		timeTo100Display.GetComponent<Renderer>().material.SetFloat("_CutoffY", cutoffY);

		for (int i = 0; i < labelRenderers.Length; i++) {
			labelRenderers[i].material.SetFloat("_CutoffY", cutoffY);
		}
	}
	
	public void SetRaceResult(bool hasWon, int totalTime, float finishSpeed, int? timeTo60, int? timeTo100) {
		this.totalTime = totalTime;
		// The final text uses FormatTimeMillis(false), but the count-up in SetTime passes true, so
		// once the tween ends the text is left in the format given by true.
		totalTimeDisplay.text = this.totalTime.FormatTimeMillis(false);
		finishSpeedDisplay.text = finishSpeed.ToString("f2");
		// Missing times show "--.---"; present ones get FormatTimeMillis(false) followed by "s".
		timeTo60Display.text = (timeTo60 == null) ? "--.---" : timeTo60.Value.FormatTimeMillis(false) + "s";
		timeTo100Display.text = (timeTo100 == null) ? "--.---" : timeTo100.Value.FormatTimeMillis(false) + "s";
		resultPlate.sprite = hasWon ? winnerPlateSprite : loserPlateSprite;
	}
	
	/// <summary>
	/// SetRaceResult must run first, because the count-up targets the stored totalTime.
	/// </summary>
	public void StartAnimation(float delay) {
		Init();

		infoBadge.PrepareForAnimation();
		
		Renderer dividerRenderer = divider.GetComponent<Renderer>();
		dividerRenderer.material.SetAlpha(0.0f);
		DOTween.To(x => dividerRenderer.material.SetAlpha(x), 0.0f, 1.0f, 0.2f).SetDelay(delay);
		
		Sequence timeSeq = DOTween.Sequence();
		timeGroup.SetLocalPositionY(timeGroupInitialPosition.y - 100.0f);
		// The time group rises 100 units over 0.5 s starting at delay + 0.1, then gets a 0.5 s
		// punch scale.
		timeSeq.Append(timeGroup.DOLocalMoveY(timeGroupInitialPosition.y, 0.5f).SetDelay(delay + 0.1f));
		timeSeq.Append(timeGroup.DOPunchScale(new Vector3(0.25f, 0.25f, 0.25f), 0.5f, 0, 2.0f));
		// Counts the shown time from 0 up to totalTime over 0.75 s.
		DOTween.To(x => SetTime((int)x), 0, totalTime, 0.75f).SetDelay(delay);
		
		statsGroup.SetLocalPositionY(statsGroupInitialPosition.y + 100.0f);
		statsGroup.DOLocalMoveY(statsGroupInitialPosition.y, 0.5f).SetDelay(delay + 0.1f);
		
		// The result group starts at twice its size with the plate transparent. From delay + 0.5
		// it shrinks back and fades in over 0.25 s, then the plate's _Progress runs from 0 to 1
		// over 0.5 s.
		resultGroup.localScale = 2.0f * resultGroupInitialScale;
		SetResultAlpha(0.0f);
		Sequence labelSeq = DOTween.Sequence();
		labelSeq.Append(resultGroup.DOScale(resultGroupInitialScale, 0.25f).SetDelay(delay + 0.5f));
		labelSeq.Join(DOTween.To(SetResultAlpha , 0.0f, 1.0f, 0.25f));
		labelSeq.Append(DOTween.To(x => resultPlate.material.SetFloat("_Progress", x), 0.0f, 1.0f, 0.5f));

		infoBadge.StartAnimation(delay);
	}

	void SetTime(int time) {
		totalTimeDisplay.text = time.FormatTimeMillis(true);
	}

	void SetResultAlpha(float alpha) {
		resultPlate.SetSpriteAlpha(alpha);
	}
	
	public void SetActive(bool active) {
		gameObject.SetActive(active);
	}

}
