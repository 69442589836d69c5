using UnityEngine;

/// <summary>
/// Swaps the road's texture for its motion-blurred version, for the rest of the race, once RaceControl
/// finds the player fast enough.
/// </summary>
public class RoadTextureSwapper : MonoBehaviour
{
	public Renderer[] roads;
	public Texture blurredTexture;

	public bool swapped { get; private set; }

	public void SwapTexture()
	{
		foreach (Renderer road in roads)
		{
			road.material.SetTexture("_MainTex", blurredTexture);
		}
		swapped = true;
	}
}
