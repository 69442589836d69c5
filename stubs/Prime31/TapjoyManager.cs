// Stand-in for the Tapjoy offer-wall plug-in: it connects but its offer wall never has content, so
// CanShowOffers stays false, actionCanShowOffer is never raised and ShowOffers opens nothing.
using System;

public static class TapjoyManager
{
    public static event Action actionCanShowOffer;

    public static void Init()
    {
        UnityEngine.Debug.Log("[Tapjoy] connected");
    }

    public static bool CanShowOffers()
    {
        return false;
    }

    public static void ShowOffers()
    {
        UnityEngine.Debug.Log("[Tapjoy] ShowOffers: the offer wall has no content");
    }
}
