/*
 * Holds two flags, an opponent and a color preset override, all set in the Inspector.
 */
using UnityEngine;

public class DebugOpponent : MonoBehaviour {
  public bool use;
  public bool forceUse;

  public Opponent opponent;

  public CarColorPreset colorOverride;
}
