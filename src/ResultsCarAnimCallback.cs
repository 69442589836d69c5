/*
 * Holds two braking sounds and plays one from each parameterless method, which an animation event
 * can call by name.
 */
using UnityEngine;

#pragma warning disable 618
public class ResultsCarAnimCallback : MonoBehaviour {
    public ImprovedAudioSource brakingSound;
    public ImprovedAudioSource brakingSound2;

    void StartedBraking() {
		brakingSound.Play();
	}

	void StartedBraking2() {
		brakingSound2.Play();
	}

}
