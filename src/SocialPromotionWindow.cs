/*
 * Shows a promotion panel by sliding it left by width instead of toggling its GameObject, and
 * watches connectivity while it is open. SetActive records the resting position on its first call
 * and positions the panel relative to it. Show and Hide swap the on/off buttons, toggle the lock
 * collider, and add or remove both the escape handler and the network-change subscription. A lost
 * connection opens a popup whose OK also hides the window.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SocialPromotionWindow : Window, IEscapeBackable
{
    public  GameObject buttonOn;
    public GameObject buttonOff;
    
    public BoxCollider lockCol;
    public GameObject underlay;
    /// <summary>
    /// Slide distance: with a resting x of 100 and width 500, the visible x is -400.
    /// </summary>
    public float width = 500f;

    /// <summary>
    /// Captured on the first SetActive call, so the panel must start at its hidden position. Later
    /// moves are set from this value, not added up.
    /// </summary>
    Vector3? initialPosition;
    bool isVisible;
    
    public override void SetActive(bool active)
    {
        isVisible = active;

        if (!initialPosition.HasValue)
        {
            initialPosition = transform.localPosition;
        }

        if (isVisible)
        {
            transform.SetLocalPositionX(initialPosition.Value.x - width);
        }
        else
        {
            transform.SetLocalPositionX(initialPosition.Value.x);
        }
    }

    public override bool IsActive()
    {
        return isVisible;
    }

    public override void Show()
    {
        base.Show();
        EscapeButtonHandler.Register(this);

        buttonOff.SetActive(false);
        buttonOn.SetActive(true);

        lockCol.enabled = true;

        // Offline at open shows the popup at once and skips the subscription; the removal in Hide
        // is then a no-op.
        if (!AdManager.IsConnected())
            CreateNoNetPopup();
        else
            MIVEFEN.Connectivity.Internal.ConnectivityBase.onNetworkStateChangeEvent += ConnectionState;
    }

    public override void Hide()
    {
        base.Hide();
        EscapeButtonHandler.Deregister(this);

        buttonOff.SetActive(true);
        buttonOn.SetActive(false);

        lockCol.enabled = false;

        underlay.SetActive(false);
        
        MIVEFEN.Connectivity.Internal.ConnectivityBase.onNetworkStateChangeEvent -= ConnectionState;
    }

    public void EscapeButtonAction()
    {
        Hide();
    }

    /// <summary>
    /// Two overloads exist; the delegate type of onNetworkStateChangeEvent decides which one is
    /// bound.
    /// </summary>
    private void ConnectionState(string state)
    {
        if (state.Equals("false"))
            CreateNoNetPopup();
    }
    private void ConnectionState(bool state)
    {
        if(!state)
            CreateNoNetPopup();
    }

    public void CreateNoNetPopup()
    {
        Popup popup = PopupManager.GetCleanPopup();

        // Both closing the popup and its OK button hide this window too.
        popup.Init(CloseNoInternetWindow);
        popup.SetLabel("popup_no_net_label");
        popup.SetBody("popup_no_net");
        popup.SetButtons(new PopupButtonParams[] {
                                    new PopupButtonParams(PopupButton.Variant.Green, CloseNoInternetWindow, true, "popup_ok")
                                });
    }
    private void CloseNoInternetWindow()
    {
        Hide();
    }
}
