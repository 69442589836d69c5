/*
 * Holds references to a boss entry's display groups, sprites, name text, checkboxes and race info,
 * and marks it active or inactive by scaling the boss sprite to 0.44 or 0.35 in x and y, with z
 * kept at 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class BossBox : MonoBehaviour {
  public GameObject activeGroup;
  public GameObject lockGroup;
  public GameObject defeatGroup;

  public SpriteRenderer spriteBoss;
  public SpriteRenderer spriteBossName;

  public SpritableTextMeshPro bossCarName;

  public CheckboxGroup checkboxGroup;

  public RaceInfoDisplayGroup raceInfoDisplayGroup;

  void Start() {

  }

  void Update() {

  }

  public void Deactive() {
    spriteBoss.transform.localScale = new Vector3(0.35f, 0.35f, 1f);
  }

  public void Active() {
    spriteBoss.transform.localScale = new Vector3(0.44f, 0.44f, 1f);
  }
}
