/*
 * Lays out a centred row of checkboxes, shows checkmarks for those already earned and animates the
 * next one. Set must run before AnimateForNext, which uses the stored checkmarkCount as the index
 * of the box to animate.
 */
using Nightingale.Utilities;
using UnityEngine;

public class CheckboxGroup : MonoBehaviour
{
    public SpriteRenderer[] checkmarks;
    public GameObject[] checkboxes;

    public float checkmarkWidth = 90;

    public AnimationClip animClip;

    int checkmarkCount;

    public float AnimTime { get { return 0.55f; } }

    public void Set(int checkboxCount, int checkmarkCount)
    {
        this.checkmarkCount = checkmarkCount;

        // Centres the row: 3 boxes at width 90 give startX -90 and positions -90, 0 and 90. A
        // count of 0 gives 0.
        float startX = - (Mathf.Max(checkboxCount - 1, 0) * checkmarkWidth / 2f);

        int i = 0;
        // checkboxCount and checkmarkCount must not exceed their arrays' lengths, or indexing
        // throws.
        for (; i < checkboxCount; i++)
        {
            checkboxes[i].SetActive(true);
            checkboxes[i].transform.localPosition = new Vector3(startX + i * checkmarkWidth, 0, 0);
        }

        for (; i < checkboxes.Length; i++)
        {
            checkboxes[i].SetActive(false);
        }

        i = 0;
        for (; i < checkmarkCount; i++)
        {
            checkmarks[i].enabled = true;
        }

        for (; i < checkmarks.Length; i++)
        {
            checkmarks[i].enabled = false;
        }
    }

    public void AnimateForNext(float delay)
    {
        // Runs the animation after delay seconds.
        this.Invoke(AnimateForNext, delay);
    }

    public void AnimateForNext()
    {
        // Animates the box at index checkmarkCount, the first unchecked one. It adds a new
        // Animation component on each call and plays the clip at double speed.
        Animation anim = checkboxes[checkmarkCount].AddComponent<Animation>();
        anim.AddClip(animClip, animClip.name);
        anim.clip = animClip;
        anim[animClip.name].speed = 2;

        anim.Play();
    }
}
