/*
 * Spawns a colour swatch from a Resources prefab and tints its sprite with the given colour.
 */
using Nightingale.Utilities;
using UnityEngine;

public class ColorPickerElement : MonoBehaviour
{
    private const string PrefabPath = "Prefabs/ColorPickerElement";

    public SpriteRenderer sprite;
    
    public static ColorPickerElement Create()
    {
        return CreationHelper.Spawn<ColorPickerElement>(PrefabPath);
    }

    public static ColorPickerElement Create(Color color)
    {
        var instantiated = Create();
        instantiated.SetColor(color);
        return instantiated;
    }

    public void SetColor(Color color)
    {
        sprite.color = color;
    }
}
