/*
 * Ranking window for a tier's influence race group, showing the player's row among opponent rows
 * with positions, trophies and a progress bar. SetForTier fills five rows and the bar from the
 * group's current step. AnimateForNext then plays the player's row climbing one place:
 * SwapPlayerInfo exchanges the row contents midway, and BounceUp highlights the new row. The items
 * array is reordered as rows swap, and playerItemIndex follows the player's row. Escape is ignored
 * while the animation runs.
 */
using UnityEngine;
using DG.Tweening;
using TMPro;

public class RankingWindow : Window, IEscapeBackable
{
    public Transform body;
    public SpriteRenderer characterPic;

    public Sprite inactiveBG;
    public Sprite activeBG;
    public Sprite playerBG;

    public Color inactiveBGColor;
    public Color activeBGColor;
    public Color playerBGColor;

    public Sprite trophyGold;
    public Sprite trophySilver;
    public Sprite trophyBronze;

    public Transform itemParent;
    public RankingWindowItem[] items;
    /// <summary>
    /// Index of the player's row in items; lower indices hold better positions because rows are
    /// filled from index 4 down to 0.
    /// </summary>
    int playerItemIndex;

    public ParticleSystem particles;
    public ProgressBar bar;

    float barProgressInitial;
    float barProgressNext;

    System.Action onButtonPress;

    public GameObject gratsGroup;
    public GameObject nonGratsGroup;

    /// <summary>
    /// Cleared when the climb animation starts and set again by the sequence's OnComplete, so
    /// escape cannot close the window mid-animation.
    /// </summary>
    bool escapeEnabled = true;

    void SwapPlayerInfo()
    {
        // Requires playerItemIndex of at least 1; the row above the player is
        // items[playerItemIndex - 1].
        RankingWindowItem player = items[playerItemIndex];
        RankingWindowItem other = items[playerItemIndex - 1];

        string tempPosText = player.positionDisplay.text;
        string otherPosText = other.positionDisplay.text;

        Sprite tempTrophy = player.trophyDisplay.sprite;
        Sprite otherTrophy = other.trophyDisplay.sprite;

        player.positionDisplay.text = otherPosText;
        player.trophyDisplay.sprite = otherTrophy;

        other.positionDisplay.text = tempPosText;
        other.trophyDisplay.sprite = tempTrophy;

        // The opponent who was passed drops to the inactive look, like the rows already behind the
        // player.
        other.underlay.sprite = inactiveBG;
        other.underlay.color = inactiveBGColor;

        // Swapping the array entries keeps items in on-screen order after the rows have physically
        // traded places.
        items[playerItemIndex - 1] = player;
        items[playerItemIndex] = other;

        playerItemIndex--;
    }

    void BounceUp()
    {

        items[playerItemIndex].trophyDisplay.transform.DOScale(1.134f * Vector3.one, 0.5f);

        Material mat = items[playerItemIndex].underlay.material;
        DOTween.To((x) =>
        {
            mat.SetFloat("_Progress", x);
        }, 1, 0, 0.6f);

        // Only positions 1 to 3 have a trophy sprite, so particles play only when the player
        // reaches a podium place.
        if (items[playerItemIndex].trophyDisplay.sprite != null)
        {
            particles.transform.SetPositionXY(items[playerItemIndex].trophyDisplay.transform.position);
            particles.Play();
        }

        MenuAudio.instance.PlayGratification();
    }

    public void SetForTier(int tier, bool offsetForAnim = true)
    {
        InfluenceRaceGroup group = RaceManager.Instance.GetTierData(tier).influenceRaceGroup;
        characterPic.sprite = MenuSprites.Instance.GetMapSprite(group.MapPicId);

        int playerStep = group.CurrentStep;

        // Without the animation the rows are laid out one step ahead, as if the climb had already
        // happened.
        if (!offsetForAnim)
        {
            playerStep += 1;
        }

        // The offset moves the player's row within the five visible rows near the end of the
        // group: it goes to index 3 minus the offset, so -1 puts it at the bottom (index 4) and 3
        // puts it at the top (index 0).
        int playerOffset = 0;
        if (playerStep < 2)
        {
            playerOffset = -1;
        }
        else if (playerStep == group.MaxStep - 2)
        {
            playerOffset = 0;
        }
        else if (playerStep == group.MaxStep - 1)
        {
            playerOffset = 1;
        }
        else if (playerStep == group.MaxStep)
        {
            playerOffset = 2;
        }
        else if (playerStep == group.MaxStep + 1)
        {
            playerOffset = 3;
        }

        int totalRacesLeft = group.MaxStep - playerStep;
        // Rows show positions ranking + index, which puts the player at MaxStep - playerStep + 2.
        // Example: MaxStep 10 and step 5 give offset 0, ranking 4, and rows at indices 4 to 0 with
        // positions 8 to 4; the player is 7th at index 3.
        int ranking = totalRacesLeft - 1 + playerOffset;

        int currentRaceIndex = playerStep - 1;

        // This loop writes 1 + offset rows and the next one writes 3 - offset, so five rows are
        // always filled. group.races must contain every index from firstRanking to lastRanking.
        int firstRanking = currentRaceIndex - 1 - playerOffset;
        int lastRanking = currentRaceIndex + 2 - playerOffset;

        int rankingPosition = 4;

        for (int i = firstRanking; i < currentRaceIndex; ++i)
        {
            Opponent opponent = group.races[i].GetOpponent();
            items[rankingPosition].Set(ranking + rankingPosition, opponent.Name, CarManager.Instance.GetCar(opponent.carParams.id).displayName, GetTrophy(ranking + rankingPosition), inactiveBG, inactiveBGColor);
            rankingPosition--;
        }

        items[rankingPosition].Set(ranking + rankingPosition, PlayerData.Name, CarManager.Instance.CurrentPlayerCarData.displayName, GetTrophy(ranking + rankingPosition), playerBG, playerBGColor);
        playerItemIndex = rankingPosition;

        rankingPosition--;

        for (int i = currentRaceIndex; i <= lastRanking; ++i)
        {
            Opponent opponent = group.races[i].GetOpponent();
            items[rankingPosition].Set(ranking + rankingPosition, opponent.Name, CarManager.Instance.GetCar(opponent.carParams.id).displayName, GetTrophy(ranking + rankingPosition), activeBG, activeBGColor);
            rankingPosition--;
        }

        // With step 5 of 10 the bar starts at 0.4, and AnimateForNext tweens it to 0.5.
        barProgressInitial = (float)(playerStep - 1) / group.MaxStep;
        barProgressNext = (float)(playerStep) / group.MaxStep;

        bar.Init();
        bar.Set(barProgressInitial);

        gratsGroup.SetActive(false);
        nonGratsGroup.SetActive(true);
    }
    
    public void AnimateForNext()
    {
        escapeEnabled = false;

        Transform player = items[playerItemIndex].transform;
        Vector3 initPos = player.localPosition;
        // Pulls the player's row in front of the others while it crosses them.
        player.SetLocalPositionZ(-3);

        Transform prev = items[playerItemIndex - 1].transform;
        Vector3 nextPos = prev.localPosition;

        Sequence seq = DOTween.Sequence();
        // The whole body slides in from 720 units higher on Y before the climb starts.
        seq.Append(body.DOLocalMoveY(720, 0.3f).From().SetRelative());

        seq.Append(player.DOScale(1.2f * Vector3.one, 0.3f));
        seq.Append(player.DOLocalMoveY(nextPos.y, 0.25f).SetEase(Ease.Linear));
        // The trophy shrinks within the first half of the 0.25 s move, and SwapPlayerInfo then
        // swaps the position texts while the two rows pass each other.
        seq.Join(items[playerItemIndex].trophyDisplay.transform.DOScale(Vector3.zero, 0.125f).OnComplete(SwapPlayerInfo));
        seq.Join(prev.DOLocalMoveY(initPos.y, 0.25f).SetEase(Ease.Linear));
        seq.Join(DOTween.To((x) =>
        {
            bar.Set(x);
        }, barProgressInitial, barProgressNext, 0.25f));
        seq.Append(player.DOScale(Vector3.one, 0.25f).SetEase(Ease.InSine));

        // BounceUp runs when the list finishes its squash, just before it springs back to full
        // size.
        seq.Append(itemParent.DOScale(0.96f * Vector3.one, 0.15f).SetEase(Ease.OutSine).OnComplete(BounceUp));
        seq.Append(itemParent.DOScale(Vector3.one, 0.15f).SetEase(Ease.InSine));

        seq.OnComplete(EnableEscape);

        MenuAudio.instance.PlaySwish();

        gratsGroup.SetActive(true);
        nonGratsGroup.SetActive(false);
    }

    public Sprite GetTrophy(int position)
    {
        // Positions 1 to 3 get gold, silver and bronze; every other position gets no trophy.
        switch (position)
        {
            case 1:
                return trophyGold;
            case 2:
                return trophySilver;
            case 3:
                return trophyBronze;
            default:
                return null;
        }
    }

    public void SetButtonAction(System.Action onButtonPress)
    {
        this.onButtonPress = onButtonPress;
    }

    /// <summary>
    /// Runs the stored callback, if any, and then hides the window.
    /// </summary>
    void ButtonAction()
    {
        if (onButtonPress != null)
        {
            onButtonPress();
        }

        Hide();
    }

    void EnableEscape()
    {
        escapeEnabled = true;
    }

    public override void Show()
    {
        base.Show();
        EscapeButtonHandler.Register(this);
    }

    public override void Hide()
    {
        base.Hide();
        EscapeButtonHandler.Deregister(this);
    }

    public void EscapeButtonAction()
    {
        if (escapeEnabled)
        {
            Hide();
        }
    }
}
