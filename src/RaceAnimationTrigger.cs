/*
 * When anything enters this trigger, plays one randomly chosen animation, if any are set, and
 * every listed particle system.
 */
using UnityEngine;

public class RaceAnimationTrigger : MonoBehaviour
{
    public Animation[] animations;
    public ParticleSystem[] particleSystems;

    void OnTriggerEnter()
    {
        if (animations.Length > 0) {
            animations.GetRandom().Play();
        }

        foreach (ParticleSystem system in particleSystems) {
            system.Play();
        }
    }
}
