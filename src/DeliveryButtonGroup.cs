/*
 * Shows a skip price in premium currency and a countdown that ticks down once per second.
 * SetDelivery sets the price and time and schedules Tick only when time remains. SetActive(false)
 * cancels the ticking.
 */
using Nightingale.Utilities;
using UnityEngine;

public class DeliveryButtonGroup : MonoBehaviour
{
    public PriceButton button;
    public MonoBehaviour control;
    
    public TextMesh timeDisplay;

    int secondsToGo;

    public void SetDelivery(int skipPremium, int seconds)
    {
        button.Set(new Price(0, skipPremium));
        
        this.secondsToGo = seconds;
        RefreshTime();

        if (secondsToGo > 0)
            this.ReinvokeRepeating(Tick, 1, 1);
    }

    void Tick()
    {
        secondsToGo--;

        // Held at zero. Ticking goes on at zero until SetActive(false) cancels it.
        if (secondsToGo < 0)
            secondsToGo = 0;

        RefreshTime();
    }

    void RefreshTime()
    {
        this.timeDisplay.text = FormatHelper.FormatSeconds(this.secondsToGo);
    }

    public void SetActive(bool active)
    {
        if (!active)
            this.CancelInvoke(Tick);

        gameObject.SetActive(active);
    }

    void SkipDeliveryAction()
    {
        // Forwards the press by name to control, which must have a SkipDeliveryAction method.
        control.Invoke("SkipDeliveryAction", 0);   
    }
}
