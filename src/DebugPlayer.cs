/*
 * Holds a use flag, car parameters and a color preset override, all set in the Inspector.
 */
using UnityEngine;

public class DebugPlayer : MonoBehaviour {
  public bool use;

  public CarParams carParams;

  public CarColorPreset colorOverride;
}
