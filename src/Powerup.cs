/*
 * Base behaviour for HUD powerups that enables or disables a PowerupButton according to CanUse for
 * the current golfer. Activate stores the golfer, refreshes the button and subscribes
 * SetActiveButton to swing and hole events, plus the static hint events. Deactivate and OnDisable
 * undo these subscriptions. Static ShowHint and HideHint broadcast to every subscribed powerup,
 * and each one spawns pooled hint prefabs only when the hint timing matches its definition.
 * Subclasses override cost, name, free availability, CanUse and hint handling.
 */
using UnityEngine;
using System.Xml.Serialization;
using System;

public class Powerup : MonoBehaviour
{
    public PowerupDefinition powerupDefinition;
    public PowerupButton hudButton;
    protected Golfer owner;
    GameObject hintInstance;
    GameObject extraHintInstance;
    /// <summary>
    /// Both layers are set in Awake; defaultLayer is the button's own layer and is used to restore
    /// it after something moves it to another layer.
    /// </summary>
    protected int disabledLayer;
    protected int defaultLayer;

    private bool showExtraHelp = true;

    /// <summary>
    /// Static events, so a single ShowHint or HideHint call reaches every powerup that has
    /// subscribed.
    /// </summary>
    public static event Action<PowerupDefinition.PowerupHintWhen, bool, bool, bool> showHint;
    public static event Action hideHint;

    public static void ShowHint(PowerupDefinition.PowerupHintWhen hintWhen, bool help, bool extraHelp, bool openWindow)
    {
        if (showHint != null)
            showHint(hintWhen, help, extraHelp, openWindow);
    }

    public static void HideHint()
    {
        if (hideHint != null)
            hideHint();
    }

    public virtual int GetCost()
    {
        return 0;
    }

    public virtual string GetName()
    {
        return string.Empty;
    }

    public virtual bool IsFreePowerUpAvaliable()
    {
        return false;
    }

    /// <summary>
    /// Requires hudButton to be assigned, because its layer is read here.
    /// </summary>
    public void Awake()
    {
        this.defaultLayer = this.hudButton.gameObject.layer;
        this.disabledLayer = LayerMask.NameToLayer("Disabled");
    }

    public virtual void OnDisable()
    {
        RemoveEvents();
    }

    /// <summary>
    /// Puts the button and its free badge back on the default layer, then enables the button only
    /// if a current golfer exists and CanUse is true. Otherwise it dismisses the purchase window
    /// and disables the button.
    /// </summary>
    public void SetActiveButton()
    {
        if (this.hudButton == null)
            return;

        if (this.hudButton.gameObject.layer != this.defaultLayer)
        {
            this.hudButton.gameObject.SetLayerRecursively(this.defaultLayer);
            this.hudButton.freeBadge.gameObject.SetLayerRecursively(this.defaultLayer);
        }

        Golfer owner = Golfer.GetCurrentGolfer();

        if (owner == null)
        {
            this.hudButton.purchaseWindow.OnDismiss();
            this.hudButton.DisableButton();
            return;
        }

        if (CanUse())
        {
            this.hudButton.EnableButton();
        }
        else
        {
            this.hudButton.purchaseWindow.OnDismiss();
            this.hudButton.DisableButton();
        }
    }

    public virtual void Activate(Golfer golfer)
    {
        this.owner = golfer;

        this.SetActiveButton();

        AddEvents();
    }

    /// <summary>
    /// Prevents double subscription when Activate runs more than once, and makes RemoveEvents a
    /// no-op when nothing was added.
    /// </summary>
    bool eventsAdded = false;
    void AddEvents()
    {
        if (!eventsAdded)
        {
            eventsAdded = true;
            Golfer.onSwingTaken += this.SetActiveButton;
            GolfFlowController.onStartHole += this.SetActiveButton;
            GolfFlowController.onResetHole += this.SetActiveButton;
            GolfFlowController.onRestoreHole += this.SetActiveButton;
            hideHint += OnHideHint;
            showHint += OnShowHint;
        }
    }

    void RemoveEvents()
    {
        if (eventsAdded)
        {
            Golfer.onSwingTaken -= this.SetActiveButton;
            GolfFlowController.onStartHole -= this.SetActiveButton;
            GolfFlowController.onResetHole -= this.SetActiveButton;
            GolfFlowController.onRestoreHole -= this.SetActiveButton;
            hideHint -= OnHideHint;
            showHint -= OnShowHint;
            eventsAdded = false;
        }
    }

    public virtual void Deactivate()
    {
        // Stops coroutines started on this component, such as an activation still in progress,
        // before the subscriptions are removed.
        StopAllCoroutines();
        RemoveEvents();

        if (hudButton != null && this.hudButton.gameObject.layer != this.defaultLayer)
        {
            this.hudButton.gameObject.SetLayerRecursively(this.defaultLayer);
        }
    }

    public virtual bool CanUse()
    {
        return true;
    }

    public void OnShowHint(PowerupDefinition.PowerupHintWhen hintWhen, bool help, bool extraHelp, bool openWindow)
    {
        OnShowHintInternal(hintWhen, help, extraHelp, openWindow);
    }

    //for override
    protected virtual void OnShowHintInternal(PowerupDefinition.PowerupHintWhen hintWhen, bool help, bool extraHelp, bool openWindow)
    {
        if (hintWhen == this.powerupDefinition.hintWhen)
        {
            this.Hint(help, extraHelp, openWindow);

        }

    }

    /// <summary>
    /// Nothing is shown unless CanUse is true. The window is opened first when requested, so that
    /// the extra hint is placed on its use button; if the window is not displayed, the extra hint
    /// is placed on the HUD button.
    /// </summary>
    public void Hint(bool help, bool extraHelp, bool openWindow)
    {
        if (CanUse())
        {
            if (openWindow && this.hudButton.purchaseWindow != null && !this.hudButton.purchaseWindow.IsDisplayed())
            {
                this.hudButton.ToggleWindow();
            }

            if (help && this.powerupDefinition.hintPrefab != null)
            {
                hintInstance = ObjectPoolManager.InstantiatePooled(this.powerupDefinition.hintPrefab, this.hudButton.transform.position, this.hudButton.transform.rotation);
            }

            Transform attachParent = this.hudButton.transform;
            if (this.hudButton.purchaseWindow != null && this.hudButton.purchaseWindow.IsDisplayed())
            {
                attachParent = this.hudButton.purchaseWindow.useButton.transform;
            }

            if (extraHelp && showExtraHelp && this.powerupDefinition.extraHelpPrefab != null)
            {
                extraHintInstance = ObjectPoolManager.InstantiatePooled(this.powerupDefinition.extraHelpPrefab, attachParent.position, attachParent.rotation);
            }
        }

    }

    /// <summary>
    /// Only active instances are told to dismiss. DontRequireReceiver avoids an error when the
    /// prefab has no ForceDismiss handler.
    /// </summary>
    public void OnHideHint()
    {
        if (hintInstance != null && hintInstance.activeInHierarchy)
        {
            hintInstance.SendMessage("ForceDismiss", SendMessageOptions.DontRequireReceiver);
        }

        if (extraHintInstance != null && extraHintInstance.activeInHierarchy)
        {
            extraHintInstance.SendMessage("ForceDismiss", SendMessageOptions.DontRequireReceiver);
        }

    }


}
