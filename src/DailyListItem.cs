/*
 * One row of the daily race list, showing the day, reward, fuel cost and portrait, styled by
 * completion state. SetDaily fills the content and keeps the portrait's shared material so
 * SetPicGrayscale can restore it. RefreshCompletion switches the visuals for each state.
 * SetAnimatedBusted fades the busted stamp in as the portrait turns gray.
 */
using Com.Syvorio.Dto;
using Nightingale.Extensions;
using Nightingale.Utilities;
using UnityEngine;
using DG.Tweening;

public class DailyListItem : ButtonListItem
{
    const string DailyPrefabPath = "Prefabs/DailyListItem";

    public GameObject fuelGroup;

    public TextMesh raceNo;
    public TextMesh rewardAmountDisplay;
    public TextMesh fuelDisplay;

    public SpriteRenderer completionPic;

    public GameObject completionSlot;
    public Transform rewardGroup;

    public SpriteRenderer charPic;
    Material charPicBaseMaterial;

    public GameObject bustedObject;
    SpriteRenderer bustedPic;
    Vector3 bustedInitialScale;

    public static DailyListItem CreateDaily()
    {
        return CreationHelper.Spawn<DailyListItem>(DailyPrefabPath);
    }

    public void SetDaily(DailyRaceData dailyRace, DailyState state)
    {
        nameDisplay.RefreshWithParams(new string[] { dailyRace.day.ToString() });
        raceNo.text = dailyRace.day.ToString();

        itemId = dailyRace.day.ToString();

        Reward reward = dailyRace.winReward;

        // Shows cash when it is positive; otherwise the premium amount is shown, even if zero.
        if (reward.Cash > 0)
        {
            iconRenderer.sprite = MenuSprites.Instance.GetCurrencySprite(MenuSprites.CurrencySpriteType.CashBig);
            rewardAmountDisplay.text = reward.Cash.ToString("n0", FormatHelper.numberFormatter);
        }
        else
        {
            iconRenderer.sprite = MenuSprites.Instance.GetCurrencySprite(MenuSprites.CurrencySpriteType.PremiumOrangeBig);
            rewardAmountDisplay.text = reward.PremiumCurrency.ToString("n0", FormatHelper.numberFormatter);
        }

        // Shifts the reward group left for longer text. "1,000" (5 chars) gives t 0.6 and x -42.4.
        // Lerp clamps t, so 1 char gives 0 and 11 or more give -106.
        rewardGroup.SetLocalPositionX(Mathf.Lerp(-106, 0, (11 - rewardAmountDisplay.text.Length) / 10f));

        fuelDisplay.text = dailyRace.fuelCost.ToString();

        charPic.sprite = MenuSprites.Instance.dailyCharacters[dailyRace.criminalPicIndex];
        // Kept so SetPicGrayscale can drop the gray copy and return to this material.
        charPicBaseMaterial = charPic.sharedMaterial;

        RefreshCompletion(state);
    }

    public void RefreshCompletion(DailyState state)
    {
        // The default case only clears the completion sprite and leaves the other visuals as they
        // were.
        switch (state)
        {
            case DailyState.Inactive:
                completionPic.sprite = null;
                charPic.color = new Color(0.255f, 0.255f, 0.255f, 1);
                bustedObject.SetActive(false);
                SetPicGrayscale(0);
                completionSlot.SetActive(true);
                fuelGroup.SetActive(true);
                break;
            case DailyState.Active:
                completionPic.sprite = null;
                charPic.color = Color.white;
                bustedObject.SetActive(false);
                SetPicGrayscale(0);
                completionSlot.SetActive(false);
                fuelGroup.SetActive(true);
                break;
            case DailyState.ActiveFailed:
                completionPic.sprite = MenuSprites.Instance.crossSprite;
                completionPic.color = Color.red;
                charPic.color = Color.white;
                bustedObject.SetActive(false);
                SetPicGrayscale(0);
                completionSlot.SetActive(false);
                fuelGroup.SetActive(true);
                break;
            case DailyState.Completed:
                completionPic.sprite = MenuSprites.Instance.checkSprite;
                completionPic.color = Color.white;
                charPic.color = new Color(1, 1, 1, 0.313f);
                bustedObject.SetActive(true);
                SetPicGrayscale(1);
                completionSlot.SetActive(true);
                fuelGroup.SetActive(false);
                break;
            case DailyState.Failed:
                completionPic.sprite = MenuSprites.Instance.crossSprite;
                completionPic.color = Color.white;
                charPic.color = Color.white;
                bustedObject.SetActive(false);
                SetPicGrayscale(0);
                completionSlot.SetActive(true);
                fuelGroup.SetActive(true);
                break;
            default:
                completionPic.sprite = null;
                break;
        }
    }

    /// <summary>
    /// Sets the pre-busted look, then after 0.5 s runs Anim from 0 to 1 over one second. The
    /// completion slot is shown at the end, if it still exists.
    /// </summary>
    public void SetAnimatedBusted()
    {
        completionPic.sprite = MenuSprites.Instance.checkSprite;
        charPic.color = Color.white;
        SetPicGrayscale(0);
        completionSlot.SetActive(false);
        fuelGroup.SetActive(true);
        bustedObject.SetActive(true);
        bustedPic = bustedObject.GetComponent<SpriteRenderer>();
        bustedPic.SetSpriteAlpha(0);
        bustedInitialScale = bustedPic.transform.localScale;

        DOTween.To(Anim, 0, 1, 1)
            .SetDelay(0.5f)
            .OnComplete(delegate()
        {
            if (completionSlot) completionSlot.SetActive(true);
        });
    }

    void Anim(float progress)
    {
        bustedPic.SetSpriteAlpha(progress);
        SetPicGrayscale(progress);
        // The stamp shrinks from twice its size: progress 0 gives 2x, 0.5 gives 1.5x and 1 gives
        // the initial scale.
        bustedObject.transform.localScale = bustedInitialScale * (2 - progress);
    }

    /// <summary>
    /// Reading Renderer.material makes the renderer use its own copy. A nonzero value is written to
    /// that copy. Zero destroys the copy and puts the shared base material back.
    /// </summary>
    void SetPicGrayscale(float grayscale)
    {
        if (Mathf.Approximately(grayscale, 0))
        {
            if (charPic.material != charPicBaseMaterial)
            {
                Destroy(charPic.material);
                charPic.material = charPicBaseMaterial;
            }
        }
        else
        {
            charPic.material.SetFloat("_GrayscaleFactor", grayscale);
        }
    }
}
