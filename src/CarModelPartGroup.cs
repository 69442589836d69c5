/*
 * Holds an array of nitro effect slot objects that are set in the Inspector.
 */
using UnityEngine;

public class CarModelPartGroup : MonoBehaviour {
  public GameObject[] nitroEffectSlots;
}
