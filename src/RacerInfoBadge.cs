/*
 * Shows a racer's name, car, rating and tier icon, and can swap the icon for a police, criminal or
 * boss sprite. PrepareForAnimation hides every part by setting alpha 0. StartAnimation then slides
 * the icon and the bar in from opposite sides while fading every part back to full alpha.
 */
using UnityEngine;
using DG.Tweening;
using TMPro;

public class RacerInfoBadge : MonoBehaviour {
	
	public Transform mainBar;
	
	public TextMesh playerNameDisplay;
	public SpritableTextMeshPro playerNameDisplayTMP;
	public TextMesh carNameDisplay;
	public SpritableTextMeshPro carNameDisplayNew;
	public TextMesh ratingDisplay;
	public SpriteRenderer mainUnderlay;
	public SpriteRenderer tierPic;
	
	public void Set(string playerName, string carName, int rating, int tier) {
		// Either name field may be unset; each one that exists gets the name shortened with
		// ShortenTo(20).
		if (playerNameDisplayTMP) playerNameDisplayTMP.SetText(playerName.ShortenTo(20));
		if (playerNameDisplay) playerNameDisplay.text = playerName.ShortenTo(20);
		carNameDisplay.text = carName;
		carNameDisplayNew.SetText(carName);
		ratingDisplay.text = rating.ToString();
		tierPic.sprite = MenuSprites.GetTierSprite(tier);
	}
	
	public void SetForPolice() {
		tierPic.sprite = MenuSprites.Instance.policeBadge;
	}

	public void SetForCriminal(int index) {
		tierPic.sprite = MenuSprites.Instance.dailyCharacters[index];
	}

	public void SetForBoss(Sprite sprite) {
		tierPic.sprite = sprite;
		// The boss icon is drawn at 0.8 scale, and the other Set methods do not reset that scale.
		tierPic.transform.localScale = 0.8f * Vector3.one;
	}

	private void SetAlpha(float alpha) {
		if (playerNameDisplay) playerNameDisplay.SetAlpha(alpha);
		if (playerNameDisplayTMP) playerNameDisplayTMP.tmPro.alpha = alpha;
		mainUnderlay.SetSpriteAlpha(alpha);
		carNameDisplay.SetAlpha(alpha);
		// Replaces the whole color, so this text is always black at the given alpha.
		carNameDisplayNew.tmPro.color = new Color(0.0f, 0.0f, 0.0f, alpha);
		ratingDisplay.SetAlpha(alpha);
		tierPic.SetSpriteAlpha(alpha);
	}
	
	public void PrepareForAnimation() {
		SetAlpha(0);
	}
	
	float animTime = 0.5f;

	public void StartAnimation(float delay) {
		Vector3 iconPos = tierPic.transform.localPosition;
		// Moves the icon 15 units left and the bar 15 units right, so the tweens below return both
		// to their starting x.
		tierPic.transform.SetLocalPositionX(iconPos.x - 15);
		Vector3 barPos = mainBar.localPosition;
		mainBar.SetLocalPositionX(barPos.x + 15);
		
		Sequence anim = DOTween.Sequence();
		anim.Append(tierPic.transform.DOLocalMoveX(iconPos.x, animTime).SetEase(Ease.InOutCubic).SetDelay(delay));
		anim.Join(mainBar.DOLocalMoveX(barPos.x, animTime).SetEase(Ease.InOutCubic));
		// SetAlpha is the tween setter, so every part of the badge fades together alongside the
		// moves.
		anim.Join(DOTween.To(SetAlpha, 0.0f, 1.0f, animTime));
		anim.Play();
	}

	public void SetActive(bool active) {
		gameObject.SetActive(active);
	}

}
