// Stand-in for the Unibill in-app billing plugin. The catalogue is the TextAsset "UnibillInventory"
// (src/Resources/UnibillInventory.json): a JSON list of items with id, name, price, isoCurrencySymbol,
// localizedPriceString and purchaseType. Purchases are unpaid (onPurchaseFailed) unless a test sets
// UnibillStandIn.PayPurchases. The store account keeps the non-consumable items bought, in a file of its own
// under the save folder, and restoring reports each of them again. Events are raised within the call.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;
using Unibill;
using UnityEngine;

public enum UnibillState
{
    SUCCESS,
    SUCCESS_WITH_ERRORS,
    CRITICAL_ERROR
}

public class PurchasableItem
{
    [JsonInclude, JsonPropertyName("id")] public string Id { get; private set; }
    [JsonInclude, JsonPropertyName("name")] public string name { get; private set; }
    [JsonInclude, JsonPropertyName("price")] public decimal priceInLocalCurrency { get; private set; }
    [JsonInclude, JsonPropertyName("isoCurrencySymbol")] public string isoCurrencySymbol { get; private set; }
    [JsonInclude, JsonPropertyName("localizedPriceString")] public string localizedPriceString { get; private set; }
    [JsonInclude, JsonPropertyName("purchaseType")] public PurchaseType PurchaseType { get; private set; }

    /// <summary>The id in the store; the catalogue uses one id for every store.</summary>
    public string LocalId
    {
        get { return Id; }
    }

    /// <summary>The store's receipt of the last purchase of this item.</summary>
    public string receipt { get; internal set; }
}

public class Unibiller
{
    static List<PurchasableItem> items = new List<PurchasableItem>();
    static UnibillError[] errors = new UnibillError[0];

    public static event Action<UnibillState> onBillerReady;
    public static event Action<PurchasableItem> onPurchaseComplete;
    public static event Action<PurchaseFailedEvent> onPurchaseFailed;
    public static event Action<bool> onTransactionsRestored;

    // The store account, which outlives an install: the ids of the non-consumable items bought.
    static string AccountPath
    {
        get { return Path.Combine(Application.persistentDataPath, "UnibillAccount.txt"); }
    }

    public static UnibillError[] Errors
    {
        get { return errors; }
    }

    public static void Initialise()
    {
        var found = new List<UnibillError>();
        TextAsset inventory = Resources.Load<TextAsset>("UnibillInventory");
        items = new List<PurchasableItem>();
        if (inventory == null)
        {
            found.Add(UnibillError.UNIBILL_MISSING_INVENTORY);
        }
        else
        {
            try
            {
                var options = new JsonSerializerOptions { Converters = { new JsonStringEnumConverter() } };
                items = (JsonSerializer.Deserialize<List<PurchasableItem>>(inventory.text, options) ?? items).Where(i => i != null).ToList();
            }
            catch (JsonException e)
            {
                Debug.LogError("UnibillInventory: " + e.Message);
                found.Add(UnibillError.UNIBILL_INVALID_INVENTORY);
            }
            if (items.Any(i => string.IsNullOrEmpty(i.Id)) || items.Select(i => i.Id).Distinct().Count() != items.Count)
            {
                found.Add(UnibillError.UNIBILL_INVALID_INVENTORY);
                items.RemoveAll(i => string.IsNullOrEmpty(i.Id));
            }
        }
        errors = found.ToArray();
        onBillerReady?.Invoke(items.Count == 0 ? UnibillState.CRITICAL_ERROR
            : errors.Length > 0 ? UnibillState.SUCCESS_WITH_ERRORS : UnibillState.SUCCESS);
    }

    public static PurchasableItem GetPurchasableItemById(string unibillPurchasableId)
    {
        return items.FirstOrDefault(i => i.Id == unibillPurchasableId);
    }

    public static void initiatePurchase(string purchasableId)
    {
        PurchasableItem item = GetPurchasableItemById(purchasableId);
        if (item == null || !UnibillStandIn.PayPurchases)
        {
            Debug.Log("[Unibill] purchase failed (" + (item == null ? "unknown item" : "unpaid") + "): " + purchasableId);
            onPurchaseFailed?.Invoke(new PurchaseFailedEvent());
        }
        else
        {
            item.receipt = JsonSerializer.Serialize(new
            {
                orderId = Guid.NewGuid().ToString(),
                productId = item.LocalId,
                purchaseTime = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(),
                purchaseState = 0
            });
            if (item.PurchaseType == PurchaseType.NonConsumable)
            {
                File.AppendAllLines(AccountPath, new[] { item.Id });
            }
            onPurchaseComplete?.Invoke(item);
        }
    }

    public static void restoreTransactions()
    {
        string[] bought = File.Exists(AccountPath) ? File.ReadAllLines(AccountPath) : new string[0];
        foreach (PurchasableItem item in bought.Distinct().Select(GetPurchasableItemById))
        {
            onPurchaseComplete?.Invoke(item);
        }
        onTransactionsRestored?.Invoke(true);
    }
}

namespace Unibill
{
    public enum PurchaseType
    {
        Consumable,
        NonConsumable
    }

    public enum UnibillError
    {
        UNIBILL_MISSING_INVENTORY,
        UNIBILL_INVALID_INVENTORY
    }

    public class PurchaseFailedEvent
    {
    }

    /// <summary>Control surface for the tests: only a test's own call makes purchases paid.</summary>
    public static class UnibillStandIn
    {
        public static bool PayPurchases { get; set; }
    }
}
