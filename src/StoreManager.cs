/*
 * Connects the Unibill billing plugin to the game. Init attaches static handlers to the biller's
 * events, starts the biller and loads the saved spend total. A completed purchase goes from
 * ItemPurchaseSucceeded into AwardItem, which picks a branch by item id and grants the goods
 * through PlayerData, ProfileData and CarManager. When no restore is running, AwardItem also
 * counts the purchase, reports it to analytics and adds its reference cost to totalPurchasedCost,
 * which is saved after each addition. The isBeingRestored flag is shared by RestorePurchases, its
 * completion handler and the AwardItem branches, and listeners learn of readiness through Initd
 * and of each award through ItemPurchasedEvent.
 */
using System.Text;
using UnityEngine;
using System;
using System.Collections.Generic;
using Unibill;

public class StoreManager : MonoBehaviour
{
    /// <summary>
    /// Running sum of the reference costs of awards made outside a restore; it is stored as an
    /// invariant-culture string under TotalPurchasedPrefsKey and read back by Load.
    /// </summary>
    public static float totalPurchasedCost;

    private const string TotalPurchasedPrefsKey = "iaptotal";

    /// <summary>
    /// Gates PurchaseItem; Init sets it true before the biller reports back, so a purchase can be
    /// started before onBillerReady fires.
    /// </summary>
    private static bool isReady = false;
    /// <summary>
    /// True from RestorePurchases until RestorePurchasesFinished; while it is set, AwardItem still
    /// grants goods but skips the purchase count, analytics, cost and history.
    /// </summary>
    private static bool isBeingRestored = false;
    private static bool purchasesInitialized;

    /// <summary>
    /// Count of awards per item id, made outside a restore.
    /// </summary>
    private static Dictionary<string, int> history = new Dictionary<string, int>();

    public static event Action<string, int> ItemPurchasedEvent;
    public static event Action Initd;
    public static bool PurchasesInitialized
    {
        get
        {
            return purchasesInitialized;
        }
    }

    /// <summary>
    /// Handlers are attached before Unibiller.Initialise so that a ready callback raised during
    /// start-up is caught; calling Init a second time attaches each handler again.
    /// </summary>
    public static void Init()
    {
        isReady = true;
        Unibiller.onBillerReady += Initialized;
        Unibiller.onPurchaseComplete += ItemPurchaseSucceeded;
        Unibiller.onPurchaseFailed += ItemPurchaseFailed;
        Unibiller.onTransactionsRestored += RestorePurchasesFinished;

        Unibiller.Initialise();

        Load();
    }

    /// <summary>
    /// Raised once the biller has started; it marks purchases initialized and notifies Initd
    /// listeners whatever state is reported.
    /// </summary>
    private static void Initialized(UnibillState state)
    {
        isReady = (state == UnibillState.SUCCESS);
        isReady = true;

        purchasesInitialized = true;

        if (Initd != null)
        {
            Initd();
        }
    }

    /// <summary>
    /// Passes the biller's receipt on so the transaction report can include it.
    /// </summary>
    private static void ItemPurchaseSucceeded(PurchasableItem item)
    {
        AwardItem(item.Id, item.receipt);
    }

    private static void ItemPurchaseCancelled(PurchasableItem item)
    {
    }

    private static void ItemPurchaseFailed(PurchaseFailedEvent item)
    {
        foreach (var error in Unibiller.Errors)
        {
        }
    }

    /// <summary>
    /// Does nothing while isReady is false.
    /// </summary>
    public static void PurchaseItem(string itemId)
    {
        if (isReady)
        {
            Unibiller.initiatePurchase(itemId);

            ReportIAPAttemptToAnalytics(itemId);
        }
    }

    /// <summary>
    /// The id must be known to the biller, because the lookup result is used directly; the same
    /// holds for the two price lookups below.
    /// </summary>
    public static string GetPriceStringFor(string itemId)
    {
        var item = Unibiller.GetPurchasableItemById(itemId);

        return item.localizedPriceString;

    }

    public static decimal GetPriceFor(string itemId)
    {
        var item = Unibiller.GetPurchasableItemById(itemId);

        return item.priceInLocalCurrency;
    }

    public static string GetCurrencyCodeFor(string itemId)
    {
        var item = Unibiller.GetPurchasableItemById(itemId);

        return item.isoCurrencySymbol;
    }


    /// <summary>
    /// Awards as if bought, with no receipt; outside a restore it still counts, reports and adds
    /// the cost.
    /// </summary>
    public static void ForcePurchaseItem(string itemID)
    {
        AwardItem(itemID);
    }

    /// <summary>
    /// Only raises ItemPurchasedEvent with the given value; it grants and records nothing.
    /// </summary>
    public static void ForcePurchaseItem(string displayId, int actualValue)
    {
        if (ItemPurchasedEvent != null)
        {
            ItemPurchasedEvent(displayId, actualValue);
        }
    }

    public static void AwardItem(string itemID)
    {
        AwardItem(itemID, null);
    }

    /// <summary>
    /// Branches are tried in order: regular shop items, the two fuel upgrades, boss cars, starter
    /// packs, then special items. Regular shop items come first, so an id listed there never
    /// reaches the later branches.
    /// </summary>
    public static void AwardItem(string itemID, string receipt)
    {
        var shop = GameData.instance.shopData;
        int packIndex = -1;

        if (shop.items.ContainsKey(itemID))
        {
            //common store purchase
            var item = shop.items[itemID];

            // The Reward combines paid and bonus amounts, while the popup below shows only the
            // paid amount.
            Reward totalReward = item.amount + item.freeAmount;
            PlayerData.AddReward(totalReward);
            ProfileData.AddReward(totalReward);

            if (CanShowPopup())
            {
                PopupManager.CreateIAPSuccessPopup(item.amount);
            }

            // Any extra text containing "refill" also tops up fuel.
            if (!string.IsNullOrEmpty(item.extra))
            {
                if (item.extra.Contains("refill"))
                {
                    PlayerData.RefillFuel();
                }
            }


            if (!isBeingRestored)
            {
                GameSessionInfo.iapsBought++;

                ReportIAPToAnalytics(itemID, item.referenceCost, receipt);

                ReportNormalPurchaseToAnalytics(itemID);

                AddPurchaseCost(item.referenceCost);
            }
        }
        else if (itemID == "ext_fuel")
        {
            PlayerData.SetTankExtended();

            if (CanShowPopup())
                PopupManager.CreateIAPTankSuccessPopup();

            if (!isBeingRestored)
            {
                GameSessionInfo.iapsBought++;

                ReportIAPToAnalytics(itemID, shop.extFuelReferenceCost, receipt);

                ReportNormalPurchaseToAnalytics(itemID);

                AddPurchaseCost(shop.extFuelReferenceCost);
            }
        }
        else if (itemID == "unlimited_fuel")
        {
            PlayerData.SetUnlimitedFuel();

            if (!isBeingRestored)
            {
                GameSessionInfo.iapsBought++;

                ReportIAPToAnalytics(itemID, shop.unlFuelReferenceCost, receipt);

                ReportNormalPurchaseToAnalytics(itemID);

                AddPurchaseCost(shop.unlFuelReferenceCost);
            }
        }
        else if (itemID.Contains("bosscar"))
        {
            // For example "bosscar_3" becomes "3", which buys car "68" and selects index 2 of
            // bossCarReferenceCosts.
            var cur = itemID.Replace("bosscar_", string.Empty);

            int index = 0;

            switch (cur)
            {
                case "1":
                    CarManager.Instance.BuyCar("66", true);
                    index = 0;
                    break;
                case "2":
                    CarManager.Instance.BuyCar("67", true);
                    index = 1;
                    break;
                case "3":
                    CarManager.Instance.BuyCar("68", true);
                    index = 2;
                    break;
                case "4":
                    CarManager.Instance.BuyCar("69", true);
                    index = 3;
                    break;
                case "5":
                    CarManager.Instance.BuyCar("70", true);
                    index = 4;
                    break;
            }
            
            if (!isBeingRestored)
            {
                GameSessionInfo.iapsBought++;

                ReportIAPToAnalytics(itemID, shop.bossCarReferenceCosts[index], receipt);

                ReportNormalPurchaseToAnalytics(itemID);

                AddPurchaseCost(shop.bossCarReferenceCosts[index]);
            }
        }
        else if ((packIndex = Array.FindIndex(shop.starterPacks, sp => sp.id == itemID)) != -1)
        {
            // packIndex was set inside the else-if condition; FindIndex gives -1 when no pack id
            // matches, which sends control to the last branch.
            var pack = shop.starterPacks[packIndex];

            // The car and unlimited fuel are granted even during a restore, while the currency
            // amounts below are granted only outside one.
            if (pack.HasCar())
                CarManager.Instance.BuyCar(pack.carId, true);

            if (pack.HasUnlimitedFuel())
                PlayerData.SetUnlimitedFuel();

            if (!isBeingRestored)
            {

                if (pack.HasCurrency1())
                {
                    Reward reward1;

                    // The pack amount goes in the first Reward slot for Cash and in the second
                    // slot for any other currency type.
                    if (pack.currency1.type == CurrencyType.Cash)
                    {
                        reward1 = new Reward(pack.currency1.amount, 0, 0);
                    }
                    else
                    {
                        reward1 = new Reward(0, pack.currency1.amount, 0);
                    }

                    PlayerData.AddReward(reward1);
                    ProfileData.AddReward(reward1);
                }

                if (pack.HasCurrency2())
                {
                    Reward reward2;

                    if (pack.currency2.type == CurrencyType.Cash)
                    {
                        reward2 = new Reward(pack.currency2.amount, 0, 0);
                    }
                    else
                    {
                        reward2 = new Reward(0, pack.currency2.amount, 0);
                    }
                    
                    PlayerData.AddReward(reward2);
                    ProfileData.AddReward(reward2);
                }

                GameSessionInfo.iapsBought++;
                AdditionalAnalyticsData.TotalStarterPacksPurchases++;

                ReportPackPurchaseToAnalytics(pack.id);

                ReportIAPToAnalytics(itemID, pack.referenceCost, receipt);

                AddPurchaseCost(pack.referenceCost);
            }
        }

        else
        {
            // For example "offer_gold" becomes the base id "offer", while the full id is still
            // passed to GetRewardById. If the base id is not found, nothing is granted, but the
            // event, history and premium steps below still run.
            var id = itemID.Replace("_cash", string.Empty)
                .Replace("_gold", string.Empty)
                .Replace("_combo", string.Empty);

            if (shop.specialItems.ContainsKey(id))
            {
                var item = shop.specialItems[id];

                var reward = item.GetRewardById(itemID);

                PlayerData.AddReward(reward);
                ProfileData.AddReward(reward);

                if (CanShowPopup())
                {
                    PopupManager.CreateIAPSuccessPopup(reward);
                }

                // Unlike regular items, every special item refills fuel.
                PlayerData.RefillFuel();

                if (!isBeingRestored)
                {
                    GameSessionInfo.iapsBought++;

                    ReportIAPToAnalytics(itemID, item.referenceCost, receipt);

                    ReportNormalPurchaseToAnalytics(itemID);

                    AddPurchaseCost(item.referenceCost);
                }
            }
        }

        // Raised for every id, matched or not and restored or not, always with the value 0.
        if (ItemPurchasedEvent != null)
        {
            ItemPurchasedEvent(itemID, 0);
        }

        if (!isBeingRestored)
        {
            if (history.ContainsKey(itemID))
                history[itemID]++;
            else
                history.Add(itemID, 1);
        }

        // Any award marks the player premium, including restored ones.
        PlayerData.SetPremium();
    }

    /// <summary>
    /// Saves on each addition so the total survives a restart.
    /// </summary>
    private static void AddPurchaseCost(float cost)
    {
        totalPurchasedCost += cost;

        Save();
    }

    public static void RestorePurchases()
    {
        // Set before the request so that awards delivered during the restore are treated as
        // restored.
        isBeingRestored = true;
        Unibiller.restoreTransactions();
    }

    private static void RestorePurchasesFinished(bool success)
    {
        // Cleared whether or not the restore succeeded.
        isBeingRestored = false;
    }

    private static void Save()
    {
        // Invariant culture keeps "." as the decimal separator, so 4.99 is stored as "4.99" in any
        // locale and Load can parse it back.
        SaveManager.Instance.SetString(TotalPurchasedPrefsKey, totalPurchasedCost.ToString(System.Globalization.CultureInfo.InvariantCulture));
    }

    public static void Load()
    {
        // Any failure, such as a missing or non-numeric stored value, resets the total to 0.
        try
        {
            totalPurchasedCost = float.Parse(SaveManager.Instance.GetString(TotalPurchasedPrefsKey), System.Globalization.CultureInfo.InvariantCulture);
        }
        catch
        {
            totalPurchasedCost = 0f;
        }
    }

    private static void ReportIAPToAnalytics(string itemId, float decimalPrice, string receipt)
    {
        // The float cost is converted to decimal for the transaction event. A second event is sent
        // only when the biller knows the id, with quantity 1 and the fixed currency code "USD".
        Analytics.ReportTransaction(itemId, (decimal) decimalPrice, receipt);

        var unibillItem = Unibiller.GetPurchasableItemById(itemId);
        if (unibillItem != null)
        {
            Analytics.ReportGoogleIAPEvent(itemId, unibillItem.name, unibillItem.LocalId, unibillItem.PurchaseType.ToString(), decimalPrice, 1, "USD");
        }
    }

    private static void ReportIAPAttemptToAnalytics(string itemId)
    {
    }

    private static void ReportNormalPurchaseToAnalytics(string itemId)
    {
        // Sends two events: a snapshot of player state, then the session win and loss figures. For
        // example, tier 3 is sent as "T3", and 5 wins with 3 losses give a balance of 2.
        string name = "shop_purchase_basic";

        var dictionary = new Dictionary<string, object>();

        dictionary.Add("purchase_id", itemId);
        dictionary.Add("shop_purchase_amount", GameSessionInfo.iapsBought);
        dictionary.Add("unlocked_tier", "T" + RaceManager.Instance.UnlockedTier);
        dictionary.Add("have_endless", PlayerData.UnlimitedFuel);
        dictionary.Add("burned_fuel", ProfileData.TotalUsedFuel);
        dictionary.Add("current_car_id", CarManager.Instance.CurrentPlayerCarId);
        dictionary.Add("last_boss", RaceManager.Instance.GetLastBossAnalyticsId());

        Analytics.ReportStoreEvent(name, dictionary);

        string ratio_name = "shop_purchase_ratio";

        dictionary = new Dictionary<string, object>();

        dictionary.Add("wins_session", GameSessionInfo.totalWinCount);
        dictionary.Add("losses_session", GameSessionInfo.totalLoseCount);
        dictionary.Add("winlose_session_balance", GameSessionInfo.totalWinCount - GameSessionInfo.totalLoseCount);
        dictionary.Add("last_race_win", GameSessionInfo.IsLastRaceWon());

        Analytics.ReportStoreEvent(ratio_name, dictionary);
    }

    private static void ReportPackPurchaseToAnalytics(string packId)
    {
        // Matches the shop events, but sends the starter-pack count and manuallyEnteredIntoStarter
        // in place of the purchase count and current car.
        string name = "pack_purchase_basic";

        var dictionary = new Dictionary<string, object>();

        dictionary.Add("pack_purchase_id", packId);
        dictionary.Add("pack_purchase_amount", AdditionalAnalyticsData.TotalStarterPacksPurchases);
        dictionary.Add("unlocked_tier", "T" + RaceManager.Instance.UnlockedTier);
        dictionary.Add("have_endless", PlayerData.UnlimitedFuel);
        dictionary.Add("burned_fuel", ProfileData.TotalUsedFuel);
        dictionary.Add("last_boss", RaceManager.Instance.GetLastBossAnalyticsId());
        dictionary.Add("buy_from_bar", GameSessionInfo.manuallyEnteredIntoStarter);

        Analytics.ReportStoreEvent(name, dictionary);

        string ratio_name = "pack_purchase_ratio";

        dictionary = new Dictionary<string, object>();

        dictionary.Add("wins_session", GameSessionInfo.totalWinCount);
        dictionary.Add("losses_session", GameSessionInfo.totalLoseCount);
        dictionary.Add("winlose_session_balance", GameSessionInfo.totalWinCount - GameSessionInfo.totalLoseCount);
        dictionary.Add("last_race_win", GameSessionInfo.IsLastRaceWon());

        Analytics.ReportStoreEvent(ratio_name, dictionary);
    }

    /// <summary>
    /// Popups appear only when the active scene is named "Menu"; in any other scene the award
    /// happens without one.
    /// </summary>
    private static bool CanShowPopup()
    {
        return UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Menu";
    }

    private static string GetTag()
    {
        return "[StoreManager] ";
    }
}
