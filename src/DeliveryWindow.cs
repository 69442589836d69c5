/*
 * Window shown around a timed delivery of a car or an upgrade. In confirmation mode it shows the
 * remaining time and a premium skip price, and it hides itself when the delivery time runs out. In
 * delivered mode it shows the item and can jump to the Customize pane or the upgrade screen.
 * shownItemType, set by SetSprite, SetForCar or the SetDelivered methods, picks the branch that
 * WaitAction and ShowMeAction take. WaitAction may ask for notification permission, and for cars
 * it also queues a per-tier analytics event.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DeliveryWindow : Window, IEscapeBackable
{
    public static DeliveryWindow instance;

    public enum ItemType
    {
        Car,
        Upgrade
    }

    public enum Mode
    {
        Delivered,
        DeliveryConfirmation
    }

    public GameObject confirmationGroup;
    public StringLabel descriptionDisplay;
    public TextMesh skipPriceDisplay;
    /// <summary>
    /// skipPrice and skipAction are stored by SetDeliveryConfirmation and used only by SkipAction.
    /// </summary>
    int skipPrice;
    System.Action skipAction;

    public GameObject deliveredGroup;

    public SpriteRenderer pic;

    string carId;
    UpgradeType upgradeType;
    int upgradeLevel;
    
    /// <summary>
    /// Decides whether the wait and show-me actions treat the shown item as a car or as an upgrade;
    /// the latest setter call wins.
    /// </summary>
    ItemType shownItemType;

    public void Init()
    {
        instance = this;
    }

    public GameObject carPic;
    /// <summary>
    /// Set only by SetForCar and read by WaitAction's car branch to build the event name, so
    /// SetForCar must run before a car wait is confirmed.
    /// </summary>
    CarData carData;

    public void SetDeliveryConfirmation(int deliverySeconds, int skipPrice, System.Action skipAction)
    {
        deliveredGroup.SetActive(false);
        confirmationGroup.SetActive(true);

        descriptionDisplay.RefreshWithParams(FormatHelper.FormatSeconds(deliverySeconds));
        skipPriceDisplay.text = skipPrice.ToString("n0", FormatHelper.numberFormatter);
        this.skipPrice = skipPrice;
        this.skipAction = skipAction;

        // Schedules Hide for when the delivery is due; Hide cancels this pending call, so closing
        // the window early leaves nothing queued.
        this.Reinvoke(Hide, deliverySeconds);
    }

    public void SetSprite( Sprite sprite )
    {
        pic.sprite = sprite;
        pic.gameObject.SetActive( true );
        carPic.SetActive( false );

        shownItemType = ItemType.Upgrade;
    }

    public void SetForCar( CarData car )
    {
        pic.gameObject.SetActive( false );
        carPic.SetActive( true );

        shownItemType = ItemType.Car;
        carData = car;
    }

    public void SetDeliveredCar(string carId)
    {
        confirmationGroup.SetActive(false);
        deliveredGroup.SetActive(true);

        this.carId = carId;

        shownItemType = ItemType.Car;

        pic.sprite = MenuSprites.Instance.errorSprite;
    }

    public void SetDeliveredUpgrade(string carId, UpgradeType upgradeType, int upgradeLevel)
    {
        confirmationGroup.SetActive(false);
        deliveredGroup.SetActive(true);

        this.carId = carId;

        this.upgradeType = upgradeType;
        this.upgradeLevel = upgradeLevel;

        shownItemType = ItemType.Upgrade;

        pic.sprite = MenuSprites.GetUpgradeSprite(upgradeType, upgradeLevel);
    }

    public override void SetActive(bool active)
    {
        base.SetActive(active);
        if(active)
        {
            EscapeButtonHandler.Register(this);
        }
        else
        {
            EscapeButtonHandler.Deregister(this);
        }
    }

    public override void Hide()
    {
        base.Hide();
        // Cancels the timed Hide from SetDeliveryConfirmation so it cannot fire after a manual
        // close.
        this.CancelInvoke(Hide);
    }

    public void EscapeButtonAction()
    {
        Hide();
    }

    public void WaitAction()
    {
        Hide();

        if (shownItemType == ItemType.Upgrade)
        {
            // The first time they confirm delivery of an item, check if we should ask for notifs
            if (Notifications.CanAskForNotifs(Notifications.Place.Upgrade))
            {
                MenuControl.instance.notifPromptWindow.ShowFor(Notifications.Place.Upgrade);
            }
        }
        else if (shownItemType == ItemType.Car)
        {
            // The first time they confirm the shipment of a car, check if we should ask for notifs
            if (Notifications.CanAskForNotifs(Notifications.Place.Car))
            {
                MenuControl.instance.notifPromptWindow.ShowFor(Notifications.Place.Car);
            }

            // For a tier 2 car the event is named tier2_wait_start; it is only queued as pending
            // here, not reported.
            string eventName = "tier" + carData.tier + "_wait_start";
            Dictionary<string, object> eventParams = new Dictionary<string, object>();
            eventParams.Add("start", 1);
            Analytics.AddPendingEvent(eventName, eventParams);
        }
    }

    public void SkipAction()
    {
        // The skip callback runs only after the premium spend succeeds. Otherwise an
        // insufficient-funds popup is created with Hide as its callback, and the window hides.
        if (PlayerData.TrySpendingPremium(skipPrice))
        {
            if (skipAction != null)
            {
                skipAction();
            }
            Hide();
        }
        else
        {
            PopupManager.CreateInsufficientFundsPopup(CurrencyType.Premium, Hide);
            Hide();
        }
    }

    public void ShowMeAction()
    {
        if (shownItemType == ItemType.Car)
        {
            // Making the delivered car the current car before opening Customize makes that pane
            // show it.
            CarManager.Instance.CurrentPlayerCarId = carId;
            MenuControl.instance.ShowPane(PaneType.Customize, true);
        }
        else
        {
            MenuControl.instance.ShowUpgrades(carId, upgradeType, upgradeLevel);
        }
        Hide();
    }

    void OnDestroy()
    {
        instance = null;
    }
}
