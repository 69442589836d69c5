using UnityEngine;

/// <summary>
/// A popup presented by one of the game's characters (seller, agent, mechanic).
/// </summary>
public class CharacterPopup : Popup
{
	public SpriteRenderer pic;

	public void SetPic(string picId)
	{
		pic.sprite = MenuSprites.GetBigCharacterSprite(picId);
	}
}
