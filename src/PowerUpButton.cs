/*
 * Binds a powerup to a UI button. It passes cost and name through from the powerup, re-activates
 * the powerup for each newly active golfer, and shows a free badge only when a free use is
 * available and the button isn't disabled. Clicking opens or closes the shared purchase window for
 * this button. The golfer event is subscribed only while the component is enabled.
 */
using UnityEngine;

public class PowerupButton : MonoBehaviour {
    public UIElement uiElement;
    public Renderer  buttonRenderer;
    public Renderer  freeBadge;
    public PowerupPurchaseWindow purchaseWindow;
    
    public Powerup Powerup { get { return powerup; } set { powerup = value; } }
    public Powerup powerup;
    
    public int GetCost() {
        return powerup.GetCost();
    }

    public string GetName() {
        return powerup.GetName();
    }

    public void DisableButton() {
        uiElement.Disable();
        // The badge is refreshed after the state change, since SetFreeBadge reads the button's
        // state.
        SetFreeBadge();
    }

    public void EnableButton() {
        uiElement.Enable();
        SetFreeBadge();
    }

    void OnEnable() {
        Golfer.onActiveGolferChangedEvent += OnGolferActivated;
    }

    void OnDisable() {
        Golfer.onActiveGolferChangedEvent -= OnGolferActivated;
    }

    void OnDestroy() {
        StopAllCoroutines();
    }

    public void OnGolferActivated(Golfer currentGolfer) {
        if (powerup != null) {
            powerup.Deactivate();
            powerup.Activate(currentGolfer);
            SetFreeBadge();
        }
    }

    public void SetFreeBadge() {
        if (powerup != null && powerup.IsFreePowerUpAvaliable() && uiElement.State != UIElement.UIElementState.Disabled) {
            freeBadge.enabled = true;
        } else {
            freeBadge.enabled = false;
        }
    }


    // Active when player clicks button, displays PowerupPurchaseWindow
    public void ToggleWindow() {
        purchaseWindow.ToggleWindow(this);
        // HACK - hides the powerup hint.  Ugly!!!
        Powerup.HideHint();
    }
}
