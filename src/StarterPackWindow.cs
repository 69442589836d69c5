/*
 * Displays a starter-pack offer. SetupFor clears every slot, counts the pack's items and fills a
 * two- or three-slot layout. It then shows store prices, or a USD fallback until the store is
 * ready. Show subscribes to purchases; buying the shown pack clears it and, for car packs, selects
 * the car and opens the garage. Hide asks for confirmation when an active pack has run out of
 * time; otherwise it closes and unsubscribes. currentPack is shared by setup, price refresh,
 * purchase handling and BuyAction, so SetupFor must run before them.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;


public class StarterPackWindow : Window, IEscapeBackable
{
    [Serializable]
    public class CurrencyGroup
    {
        public GameObject group;
        public SpriteRenderer icon;
        public SpriteRenderer pic;
        public TextMesh display;

        /// <summary>
        /// Returns early on null. The icon is cash or premium by type, the amount uses "n0"
        /// (grouped digits, no decimals) with the shared formatter, and the picture comes from
        /// picId.
        /// </summary>
        public void Set(StarterPackData.CurrencyPack currencyPack)
        {
            if (currencyPack == null)
                return;

            icon.sprite = currencyPack.type == CurrencyType.Cash ? MenuSprites.Instance.GetCurrencySprite(MenuSprites.CurrencySpriteType.CashBig) : MenuSprites.Instance.GetCurrencySprite(MenuSprites.CurrencySpriteType.PremiumOrangeBig);
            display.text = currencyPack.amount.ToString("n0", FormatHelper.numberFormatter);
            pic.sprite = MenuSprites.GetIAPSprite(currencyPack.picId);
        }
    }

    [Header("Shared")]
        public TextMesh timeDisplay;

        /// <summary>
        /// Two items use twoObjGroup and three use threeObjGroup; any other count shows neither.
        /// </summary>
        public GameObject twoObjGroup;
        public GameObject threeObjGroup;

        /// <summary>
        /// In the three-item layout bigPic holds the car or fuel and small1/small2 hold the rest;
        /// the two-item layout uses medium1/medium2.
        /// </summary>
        public SpriteRenderer bigPic;

        public SpriteRenderer small1Pic;
        public SpriteRenderer small2Pic;

        public SpriteRenderer medium1Pic;
        public SpriteRenderer medium2Pic;

        public SpriteRenderer medium1Icon;
        public SpriteRenderer medium2Icon;

        public SpriteRenderer small1Icon;
        public SpriteRenderer small2Icon;

    [Header("Regular Version")]
        public SpritableTextMeshPro bigMiddleNew;

        public TextMesh bigMiddle;

        public TextMesh small1Middle;
        public TextMesh small2Middle;

        public TextMesh medium1Middle;
        public TextMesh medium2Middle;

        public SpritableTextMeshPro small1MiddleTMP;
        public SpritableTextMeshPro small2MiddleTMP;

        public SpritableTextMeshPro medium1MiddleTMP;
        public SpritableTextMeshPro medium2MiddleTMP;

    [Header("Currency Groups")]
        public TextMesh small1Amount;
        public TextMesh small2Amount;

        public TextMesh medium1Amount;
        public TextMesh medium2Amount;

        public TextMesh totalWorthDisplay;
        public TextMesh priceDisplay;
        public TextMesh discountDisplay;

    /// <summary>
    /// Set by SetupFor; read by price refresh, purchase handling and BuyAction.
    /// </summary>
    StarterPackData currentPack;
    
    public StarterPackCountdownDisplay countdown;

    public GameObject mainButton;

    /// <summary>
    /// Setup runs before Show, so layout and prices are filled when the window appears.
    /// </summary>
    public void ShowForCurrent()
    {
        SetupForCurrent();
        Show();
    }

    public void SetupForCurrent()
    {
        SetupFor(PromotionManager.Instance.currentStarterPackId);
    }

    public void SetupFor(string packId)
    {
        ShopData shopData = GameData.instance.shopData;

        // No matching id leaves the window unchanged; a null starterPacks array makes Array.Find
        // throw.
        StarterPackData packData = Array.Find(shopData.starterPacks, sp => sp.id == packId);

        if (packData != null)
        {
            SetupFor(packData);
        }
    }

    public void SetupFor(StarterPackData packData)
    {
        // Every slot is cleared first because the fill code picks a slot by testing whether its
        // sprite is still null. Leftovers from an earlier pack would push items into the wrong
        // slot.
        bigPic.sprite = null;
        small1Pic.sprite = null;
        small2Pic.sprite = null;
        medium1Pic.sprite = null;
        medium2Pic.sprite = null;
        medium1Icon.sprite = null;
        medium2Icon.sprite = null;
        small1Icon.sprite = null;
        small2Icon.sprite = null;

        bigMiddle.text = string.Empty;
        bigMiddleNew.SetText(string.Empty);

        small1Middle.text = string.Empty;

        // The TMP labels are optional and tested with Unity's null check. bigMiddleNew is not
        // tested, so it must be assigned.
        if (small1MiddleTMP)
        {
            small1MiddleTMP.SetText(string.Empty);
        }

        small2Middle.text = string.Empty;

        if (small2MiddleTMP)
        {
            small2MiddleTMP.SetText(string.Empty);
        }

        medium1Middle.text = string.Empty;

        if (medium1MiddleTMP)
        {
            medium1MiddleTMP.SetText(string.Empty);
        }

        medium2Middle.text = string.Empty;

        if (medium2MiddleTMP)
        {
            medium2MiddleTMP.SetText(string.Empty);
        }

        small1Amount.text = string.Empty;
        small2Amount.text = string.Empty;
        medium1Amount.text = string.Empty;
        medium2Amount.text = string.Empty;

        currentPack = packData;

        // Counts currency1, unlimited fuel, car and currency2, so the total is at most four.
        int itemCount = 0;

        if (packData.HasCurrency1())
            itemCount += 1;
        if (packData.HasUnlimitedFuel())
            itemCount += 1;
        if (packData.HasCar())
            itemCount += 1;
        if (packData.HasCurrency2())
            itemCount += 1;

        twoObjGroup.SetActive(false);
        threeObjGroup.SetActive(false);

        switch (itemCount)
        {
            case 2: twoObjGroup.SetActive(true); break;
            case 3: threeObjGroup.SetActive(true); break;
        }

        // Slots fill in the fixed order car, fuel, currency1, currency2, each item taking the
        // first free slot. Example: car, fuel and currency1 give car big, fuel small1, currency1
        // small2. Fuel, currency1 and currency2 give fuel big, currency1 small1, currency2 small2.
        if (itemCount == 3)
        {
            if (packData.HasCar())
            {
                CarData car = CarManager.Instance.GetCar(packData.carId);

                if (car != null)
                {
                    bigMiddle.text = car.displayName;
                    bigMiddleNew.SetText(car.displayName);

                    Sprite bigSprite = null;

                    // Only the listed car ids have a big picture. Any other car leaves bigPic
                    // empty, so fuel, if present, takes the big slot and replaces the car's label.
                    switch (car.id)
                    {
                        case "71": bigSprite = MenuSprites.GetSprite("Sprites/StarterPackCars/special_pack_car08"); break;
                        case "72": bigSprite = MenuSprites.GetSprite("Sprites/StarterPackCars/special_pack_car02"); break;
                        case "73": bigSprite = MenuSprites.GetSprite("Sprites/StarterPackCars/special_pack_car04"); break;
                        case "74": bigSprite = MenuSprites.GetSprite("Sprites/StarterPackCars/special_pack_car03"); break;
                        case "75": bigSprite = MenuSprites.GetSprite("Sprites/StarterPackCars/special_pack_car07"); break;
                    }

                    if (bigSprite != null)
                        bigPic.sprite = bigSprite;
                }
            }

            if (packData.HasUnlimitedFuel())
            {
                // A null bigPic means no car picture was set, so fuel moves into the big slot.
                if (bigPic.sprite == null)
                {
                    bigMiddleNew.SetText(StringManager.Get("unlimited_fuel_label"));
                    bigMiddle.text = StringManager.Get("unlimited_fuel_label");
                    bigPic.sprite = MenuSprites.GetSprite("Sprites/StarterPackCars/special_pack_fuel");
                }
                else
                {
                    if (small1MiddleTMP)
                    {
                        small1MiddleTMP.SetText(StringManager.Get("unlimited_fuel_label"));
                    }

                    small1Middle.text = StringManager.Get("unlimited_fuel_label");
                    small1Pic.sprite = MenuSprites.GetSprite("Sprites/StarterPackCars/special_pack_fuel");
                }
            }

            if (packData.HasCurrency1()) 
            {
                // small1 is free unless fuel went there; otherwise this currency uses small2.
                if (small1Pic.sprite == null)
                {
                    small1Amount.text = packData.currency1.amount.ToString();

                    if (packData.currency1.type == CurrencyType.Cash)
                    {
                        small1Pic.sprite = MenuSprites.GetSprite("Sprites/StarterPackCars/special_pack_cash");
                        small1Icon.sprite = MenuSprites.Instance.GetCurrencySprite(MenuSprites.CurrencySpriteType.CashBig);
                    }
                    else
                    {
                        small1Icon.sprite = MenuSprites.Instance.GetCurrencySprite(MenuSprites.CurrencySpriteType.PremiumOrangeBig);
                        small1Pic.sprite = MenuSprites.GetSprite("Sprites/StarterPackCars/special_pack_premium");
                    }      
                }
                else
                {
                    small2Amount.text = packData.currency1.amount.ToString();

                    if (packData.currency1.type == CurrencyType.Cash)
                    {
                        small2Pic.sprite = MenuSprites.GetSprite("Sprites/StarterPackCars/special_pack_cash");
                        small2Icon.sprite = MenuSprites.Instance.GetCurrencySprite(MenuSprites.CurrencySpriteType.CashBig);
                    }
                    else
                    {
                        small2Pic.sprite = MenuSprites.GetSprite("Sprites/StarterPackCars/special_pack_premium");
                        small2Icon.sprite = MenuSprites.Instance.GetCurrencySprite(MenuSprites.CurrencySpriteType.PremiumOrangeBig);
                    }      
                }
            }

            if (packData.HasCurrency2())
            {
                // Runs after currency1, so small1 is free only if neither fuel nor currency1 took
                // it.
                if (small1Pic.sprite == null)
                {
                    small1Amount.text = packData.currency2.amount.ToString();

                    if (packData.currency2.type == CurrencyType.Cash)
                    {
                        small1Icon.sprite = MenuSprites.Instance.GetCurrencySprite(MenuSprites.CurrencySpriteType.CashBig);
                        small1Pic.sprite = MenuSprites.GetSprite("Sprites/StarterPackCars/special_pack_cash");
                    }
                    else
                    {
                        small1Icon.sprite = MenuSprites.Instance.GetCurrencySprite(MenuSprites.CurrencySpriteType.PremiumOrangeBig);
                        small1Pic.sprite = MenuSprites.GetSprite("Sprites/StarterPackCars/special_pack_premium");
                    }      
                }
                else
                {
                    small2Amount.text = packData.currency2.amount.ToString();

                    if (packData.currency2.type == CurrencyType.Cash)
                    {
                        small2Icon.sprite = MenuSprites.Instance.GetCurrencySprite(MenuSprites.CurrencySpriteType.CashBig);
                        small2Pic.sprite = MenuSprites.GetSprite("Sprites/StarterPackCars/special_pack_cash");
                    }
                    else
                    {
                        small2Icon.sprite = MenuSprites.Instance.GetCurrencySprite(MenuSprites.CurrencySpriteType.PremiumOrangeBig);
                        small2Pic.sprite = MenuSprites.GetSprite("Sprites/StarterPackCars/special_pack_premium");
                    }
                }
            }
        }

        // Same fill order with two medium slots. Example: car and currency1 give car medium1,
        // currency1 medium2. Fuel and currency2 give fuel medium1, currency2 medium2.
        if (itemCount == 2)
        {
            if (packData.HasCar())
            {
                CarData car = CarManager.Instance.GetCar(packData.carId);

                if (car != null)
                {
                    medium1Middle.text = car.displayName;

                    if (medium1MiddleTMP)
                    {
                        medium1MiddleTMP.SetText(car.displayName);
                    }

                    Sprite mediumSprite = null;

                    // Same id-to-picture table as the three-item layout; an unlisted car leaves
                    // medium1Pic null for the next item.
                    switch (car.id)
                    {
                        case "71": mediumSprite = MenuSprites.GetSprite("Sprites/StarterPackCars/special_pack_car08"); break;
                        case "72": mediumSprite = MenuSprites.GetSprite("Sprites/StarterPackCars/special_pack_car02"); break;
                        case "73": mediumSprite = MenuSprites.GetSprite("Sprites/StarterPackCars/special_pack_car04"); break;
                        case "74": mediumSprite = MenuSprites.GetSprite("Sprites/StarterPackCars/special_pack_car03"); break;
                        case "75": mediumSprite = MenuSprites.GetSprite("Sprites/StarterPackCars/special_pack_car07"); break;
                    }

                    if (mediumSprite != null)
                        medium1Pic.sprite = mediumSprite;
                }
            }

            if (packData.HasUnlimitedFuel())
            {
                if (medium1Pic.sprite == null)
                {
                    medium1Middle.text = StringManager.Get("unlimited_fuel_label");

                    if (medium1MiddleTMP)
                    {
                        medium1MiddleTMP.SetText(StringManager.Get("unlimited_fuel_label"));
                    }

                    medium1Pic.sprite = MenuSprites.GetSprite("Sprites/StarterPackCars/special_pack_fuel");
                }
                else
                {
                    medium2Middle.text = StringManager.Get("unlimited_fuel_label");

                    if (medium2MiddleTMP)
                    {
                        medium2MiddleTMP.SetText(StringManager.Get("unlimited_fuel_label"));
                    }

                    medium2Pic.sprite = MenuSprites.GetSprite("Sprites/StarterPackCars/special_pack_fuel");
                }
            }

            if (packData.HasCurrency1()) 
            {
                if (medium1Pic.sprite == null)
                {
                    medium1Amount.text = packData.currency1.amount.ToString();

                    if (packData.currency1.type == CurrencyType.Cash)
                    {
                        medium1Icon.sprite = MenuSprites.Instance.GetCurrencySprite(MenuSprites.CurrencySpriteType.CashBig);
                        medium1Pic.sprite = MenuSprites.GetSprite("Sprites/StarterPackCars/special_pack_cash");
                    }
                    else
                    {
                        medium1Icon.sprite = MenuSprites.Instance.GetCurrencySprite(MenuSprites.CurrencySpriteType.PremiumOrangeBig);
                        medium1Pic.sprite = MenuSprites.GetSprite("Sprites/StarterPackCars/special_pack_premium");
                    }      
                }
                else
                {
                    medium2Amount.text = packData.currency1.amount.ToString();

                    if (packData.currency1.type == CurrencyType.Cash)
                    {
                        medium2Icon.sprite = MenuSprites.Instance.GetCurrencySprite(MenuSprites.CurrencySpriteType.CashBig);
                        medium2Pic.sprite = MenuSprites.GetSprite("Sprites/StarterPackCars/special_pack_cash");
                    }
                    else
                    {
                        medium2Icon.sprite = MenuSprites.Instance.GetCurrencySprite(MenuSprites.CurrencySpriteType.PremiumOrangeBig);
                        medium2Pic.sprite = MenuSprites.GetSprite("Sprites/StarterPackCars/special_pack_premium");
                    }      
                }
            }

            if (packData.HasCurrency2())
            {
                if (medium1Pic.sprite == null)
                {
                    medium1Amount.text = packData.currency2.amount.ToString();

                    if (packData.currency2.type == CurrencyType.Cash)
                    {
                        medium1Icon.sprite = MenuSprites.Instance.GetCurrencySprite(MenuSprites.CurrencySpriteType.CashBig);
                        medium1Pic.sprite = MenuSprites.GetSprite("Sprites/StarterPackCars/special_pack_cash");
                    }
                    else
                    {
                        medium1Icon.sprite = MenuSprites.Instance.GetCurrencySprite(MenuSprites.CurrencySpriteType.PremiumOrangeBig);
                        medium1Pic.sprite = MenuSprites.GetSprite("Sprites/StarterPackCars/special_pack_premium");
                    }      
                }
                else
                {
                    medium2Amount.text = packData.currency2.amount.ToString();

                    if (packData.currency2.type == CurrencyType.Cash)
                    {
                        medium2Icon.sprite = MenuSprites.Instance.GetCurrencySprite(MenuSprites.CurrencySpriteType.CashBig);
                        medium2Pic.sprite = MenuSprites.GetSprite("Sprites/StarterPackCars/special_pack_cash");
                    }
                    else
                    {
                        medium2Icon.sprite = MenuSprites.Instance.GetCurrencySprite(MenuSprites.CurrencySpriteType.PremiumOrangeBig);
                        medium2Pic.sprite = MenuSprites.GetSprite("Sprites/StarterPackCars/special_pack_premium");
                    }
                }
            }
        }

        // A non-empty price string means the store has product data. Otherwise RefreshPrices waits
        // on StoreManager.Initd and a USD fallback is shown meanwhile.
        string priceString = StoreManager.GetPriceStringFor(currentPack.id);
        

        if(!string.IsNullOrEmpty(priceString))
        {
            RefreshPrices();
        }
        else
        {
            // Remove-then-add keeps one subscription across repeated setups.
            StoreManager.Initd -= RefreshPrices;
            StoreManager.Initd += RefreshPrices;
            
            // Worth is the price scaled back up by the discount: referenceCost 4.99 at 50% gives
            // 4.99 / 0.5 = 9.98, shown as "9.98USD" beside "4.99 USD" and "-50%".
            totalWorthDisplay.text = ((currentPack.referenceCost / (1 - currentPack.discountPercent / 100F))).ToString("f2") + "USD";
            priceDisplay.text      = currentPack.referenceCost + " USD";
            discountDisplay.text   = "-" + currentPack.discountPercent + "%";
        }

        countdown.RefreshTime();
    }

    private void RefreshPrices()
    {
        decimal price = StoreManager.GetPriceFor(currentPack.id);
        // Same scaling applied to the store's decimal price, converted to float. For example, 3.00
        // at 25% off gives 4.00, followed by the store's currency code.
        totalWorthDisplay.text = ((float)price / (1 - currentPack.discountPercent / 100F)).ToString("f2") + StoreManager.GetCurrencyCodeFor(currentPack.id);

        priceDisplay.text      = StoreManager.GetPriceStringFor(currentPack.id);
        discountDisplay.text   = "-" + currentPack.discountPercent + "%";

        // Unsubscribes itself, so each subscription leads to one refresh.
        StoreManager.Initd -= RefreshPrices;
    }

    /// <summary>
    /// Every purchase event hides the window while it is subscribed. Only a match with currentPack
    /// clears the pack and, for car packs, selects the car and opens the garage.
    /// </summary>
    void ItemPurchased(string id, int arg)
    {
        if (id == currentPack.id)
        {
            PromotionManager.Instance.ClearStarterPack();

            if (currentPack.HasCar())
            {
                CarManager.Instance.CurrentPlayerCarId = currentPack.carId;
                MenuControl.instance.ShowPane(PaneType.Garage, true);
            }
        }

        Hide();
    }

    public override void Show()
    {
        base.Show();
        EscapeButtonHandler.Register(this);

        // Removed only in Hide's closing branch, so the handler stays attached while the expiry
        // prompt is up.
        StoreManager.ItemPurchasedEvent += ItemPurchased;

        // On the first session, queues a pending analytics event marking that the pack popup was
        // shown.
        if (GameSessionInfo.IsFirst())
        {
            string eventName = "1st_session_end";

            var eventParams = new System.Collections.Generic.Dictionary<string, object>
            {
                { "tierpack_popup",     1 }
            };
            Analytics.AddPendingEvent(eventName, eventParams);
        }
    }
    
    public override void Hide()
    {
        // Reset on every Hide call, including when the prompt below keeps the window open.
        GameSessionInfo.manuallyEnteredIntoStarter = false;

        // An active pack whose time has run out gets a confirm prompt instead of closing. Yes
        // clears the pack and calls Hide again, which closes only if the pack no longer meets this
        // test. No leaves the window open.
        if (PromotionManager.Instance.HasStarterPackActive() && PromotionManager.Instance.SecondsUntilCurrentPackEnd <= 0)
        {
            CharacterPopup popup = PopupManager.GetCleanCharPopup();
            popup.Init();
            popup.SetBody("starter_pack_exit_prompt");
            popup.SetPic("seller");
            popup.SetButtons(new[] {
                                    new PopupButtonParams(PopupButton.Variant.Orange, () => { PromotionManager.Instance.ClearStarterPack(); Hide(); }, true, "popup_yes"),
                                    new PopupButtonParams(PopupButton.Variant.Orange, null, true, "popup_no"),
                                });
        }
        else
        {
            base.Hide();
            EscapeButtonHandler.Deregister(this);
            StoreManager.ItemPurchasedEvent -= ItemPurchased;
            // The entry button stays visible only while a pack is still active.
            mainButton.SetActive(PromotionManager.Instance.HasStarterPackActive());
        }
    }

    public void EscapeButtonAction()
    {
        Hide();
    }

    public void BuyAction()
    {
        // The purchase result arrives through ItemPurchased, not here.
        if (Device.IsConnected())
        {
            StoreManager.PurchaseItem(currentPack.id);
        }
        else
        {
            PopupManager.CreateNoNetPopup();
        }
    }

    public void HideAction()
    {
        Hide();
    }

    string GetTag()
    {
        return "[StarterPackWindow] ";
    }
}
