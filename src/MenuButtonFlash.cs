/*
 * Brightens the listed sprites while pressed by setting "_ColorAmp" to 1.3, and restores 1.0 on
 * release.
 */
using UnityEngine;

public class MenuButtonFlash : MonoBehaviour
{
    public SpriteRenderer[] sprites;

    public void OnPress()
    {
        for (int i = 0; i < sprites.Length; i++)
        {
            // SpriteRenderer.material gives each renderer its own material instance, so only these
            // sprites change.
            sprites[i].material.SetFloat("_ColorAmp", 1.3f);
        }
    }

    public void OnRelease()
    {
        for (int i = 0; i < sprites.Length; i++)
        {
            sprites[i].material.SetFloat("_ColorAmp", 1.0f);
        }
    }
}
