namespace MIVEFEN.Ads
{
	/// <summary>
	/// BannerAdWrapper maps these to the plug-in's top and bottom ad positions.
	/// </summary>
	public enum BannerPosition
	{
		Top,
		Bottom
	}
}
