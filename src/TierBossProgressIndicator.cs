/*
 * Draws a row of boss boxes for a tier: bosses before the current one show as defeated, later ones
 * as locked, and the current one as active. The fuller Setup also fills boss names, car names, the
 * checkbox progress and race info for the current boss, and can animate its checkboxes.
 * AnimateForNext makes the current boss picture shine and turn grayscale. Unless that boss is the
 * last, it then reveals the next boss with a padlock drop, particles and a scale pulse. The
 * animation callbacks all write to currentBossPic, which points at whichever picture is animating.
 */
using UnityEngine;
using DG.Tweening;

public class TierBossProgressIndicator : MonoBehaviour
{
    public SpriteRenderer[] tierBossPics;
    public Renderer[] lines;
    public SpriteRenderer[] checkmarks;
    private bool lockpadSet;
    public GameObject[] lockpads;
    public ParticleSystem lockParticles;

    /// <summary>
    /// Set by both Setup overloads, so one of them must run before AnimateForNext.
    /// </summary>
    private int currentBossIndex;
    private SpriteRenderer currentBossPic;

    public BossBox[] bossBoxes;

    /// <summary>
    /// Loops over tierBossPics, so tierBossIds and bossBoxes need at least that many entries.
    /// Example: currentBoss 1 with three bosses marks box 0 defeated, box 1 active and box 2
    /// locked.
    /// </summary>
    public void Setup(int currentBoss, string[] tierBossIds)
    {
        for (int i = 0; i < tierBossPics.Length; i++) {
            bossBoxes[i].lockGroup.SetActive(false);
            bossBoxes[i].defeatGroup.SetActive(false);
            bossBoxes[i].activeGroup.SetActive(false);
            bossBoxes[i].Deactive();
            bossBoxes[i].spriteBoss.sprite = MenuSprites.GetSmallCharacterSprite(tierBossIds[i]);

            // All three groups were switched off above, so exactly one of them ends up on for each
            // box.
            if (currentBoss > i) {   
                bossBoxes[i].defeatGroup.SetActive(true);                
            } else if (currentBoss != i) {
                bossBoxes[i].lockGroup.SetActive(true);
            } else {
                bossBoxes[i].activeGroup.SetActive(true);                
                bossBoxes[i].Active();
            }
        }

        currentBossIndex = currentBoss;
    }

    public void Setup(BossRaceGroup bossRaceGroup, BossCompletion bossCompletion, BossRaceData currentRaceData, bool animNext = false)
    {
        string[] bossIds = bossRaceGroup.bossPicIds;
        // Loops over bossIds here, so bossBoxes needs one box per id.
        int currentBoss = bossRaceGroup.CurrentBoss;
        
        for (int i = 0; i < bossIds.Length; i++) {
            bossBoxes[i].lockGroup.SetActive(false);
            bossBoxes[i].defeatGroup.SetActive(false);
            bossBoxes[i].activeGroup.SetActive(false);
            bossBoxes[i].Deactive();
            bossBoxes[i].spriteBoss.sprite = MenuSprites.GetSmallCharacterSprite(bossIds[i]);
            bossBoxes[i].spriteBossName.sprite = MenuSprites.GetCharacterNameSprite(bossIds[i]);

            CarData carData = CarManager.Instance.GetCar(bossRaceGroup.CarIdFromBoss(i));

            bossBoxes[i].bossCarName.SetText(carData.displayName);

            if (currentBoss > i) {   
                bossBoxes[i].defeatGroup.SetActive(true);                
            } else if (currentBoss != i) {
                bossBoxes[i].lockGroup.SetActive(true);
            } else {

                bossBoxes[i].activeGroup.SetActive(true);                
                bossBoxes[i].Active();

                // Only the active box gets progress and race info; the other boxes keep their
                // defaults.
                bossBoxes[i].checkboxGroup.Set(bossCompletion.totalSteps, bossCompletion.currentStep);
                if (animNext) bossBoxes[i].checkboxGroup.AnimateForNext(1f);

                // With race data present, Race.current must also be set, because its boost flag is
                // read; null race data hides the info group instead.
                if (currentRaceData != null) {
                    bossBoxes[i].raceInfoDisplayGroup.SetInfo(currentRaceData, Race.current.isPlayerBoosted);
                } else {
                    bossBoxes[i].raceInfoDisplayGroup.gameObject.SetActive(false);
                }
            }
        }

        currentBossIndex = currentBoss;
    }

    public void AnimateForNext(float delay)
    {
        // Defers the parameterless overload by delay seconds.
        this.Invoke(AnimateForNext, delay);
    }

    public void AnimateForNext()
    {
        currentBossPic = bossBoxes[currentBossIndex].spriteBoss;

        // Shine runs from 1 to 0, then grayscale from 0 to 1, each over 0.3 s, so the beaten boss
        // ends up grayed out.
        Sequence seq = DOTween.Sequence();
		seq.Append(DOTween.To(AnimCurrentBossShine, 1f, 0f, 0.3f));
        seq.Append(DOTween.To(AnimCurrentBossGrayscale, 0f, 1f, 0.3f));

        // The next-boss step runs only when another box exists after the current one; the last
        // boss just grays out.
        if (currentBossIndex < tierBossPics.Length - 1)
            seq.OnComplete(AnimateForNextBoss);
    }

    private void AnimateForNextBoss()
    {
        // Repointing currentBossPic redirects the shared shine and color callbacks to the next
        // boss's picture.
        currentBossPic = bossBoxes[currentBossIndex + 1].spriteBoss;

        AnimPadlock();

        Transform t = currentBossPic.transform;
        Vector3 originalScale = t.localScale;
        Sequence seq = DOTween.Sequence();
        // Timeline: a 0.5 s wait, then 0.3 s growing to 1.3 times while brightening from gray to
        // white, 0.3 s of shine and 0.3 s shrinking back; a separate punch starts after 1 s.
        seq.Append(t.DOScale(originalScale * 1.3f, 0.3f).SetDelay(0.5f));
        seq.Join(DOTween.To(AnimCurrentBossColor, 1f, 0f, 0.3f));
        seq.Append(DOTween.To(AnimCurrentBossShine, 1f, 0f, 0.3f));
        seq.Append(t.DOScale(originalScale, 0.3f));

        seq.Play();

        currentBossPic.transform.DOPunchScale(Vector3.one * 0.3f, 0.4f, 0).SetDelay(1);
    }

    private void AnimCurrentBossShine(float progress)
    {
        currentBossPic.material.SetFloat("_Progress", progress);
    }

    private void AnimCurrentBossGrayscale(float progress)
    {
        currentBossPic.material.SetFloat("_GrayscaleFactor", progress);
    }

    private void AnimCurrentBossColor(float progress)
    {
        // Progress 1 gives mid gray (0.5, 0.5, 0.5) and progress 0 gives white.
        currentBossPic.color = Color.Lerp(Color.white, new Color(0.5f, 0.5f, 0.5f), progress);
    }

    private Tweener GetCheckmarkAnim(float time)
    {
        // Shows the current boss's checkmark and pops it from zero to its original scale with a
        // strong OutBack overshoot.
        checkmarks[currentBossIndex].enabled = true;
        Transform t = checkmarks[currentBossIndex].transform;
        Vector3 originalScale = t.localScale;
        t.localScale = Vector3.zero;
        return t.DOScale(originalScale, time).SetEase(Ease.OutBack, 3);
    }

    private void AnimPadlock()
    {
        // Uses the padlock at currentBossIndex, swaps in the unlock icon, emits 20 particles and
        // drops the padlock 200 units relative to its position with an InBack ease.
        GameObject lockGo = lockpads[currentBossIndex];
        lockGo.GetComponent<SpriteRenderer>().sprite = MenuSprites.Instance.iconUnlock;
        lockParticles.Emit(20);
        lockGo.transform.DOLocalMoveY(-200, 0.5f).SetRelative().SetEase(Ease.InBack);
    }
}
