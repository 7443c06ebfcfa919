/*
 * Shows or hides a purchase window by moving it between a visible button layer and a disabled
 * layer, with at most one window open at a time through a static reference. Opening binds the
 * window to a powerup button, moves that button to the disabled layer while the window shows, and
 * fills in the cost and name. Dismissing restores both layers. Inventory changes refresh the text
 * while the window is displayed.
 */
using UnityEngine;

public class PowerupPurchaseWindow : MonoBehaviour {
    public TextMesh              coins;
    public TextMesh              nameDisplay;
    public Renderer              coinIcon;
    public UIElement             useButton;
    public CenterRenderers[]     coinsCenter;
    
    protected PowerupButton          powerupButton;
    private static PowerupPurchaseWindow openedWindow;
    private int                          disabledLayer;
    private int                          originialLayer;
    
    void Awake() {
        originialLayer = LayerMask.NameToLayer( "Buttons UI" );
        disabledLayer  = LayerMask.NameToLayer( "Disabled" );
        
        gameObject.SetLayerRecursively( disabledLayer );
        Cymetec.PlayerBag.onInventoryChanged     += UpdateWindow;
    }
    
    void OnDestroy() {
        Cymetec.PlayerBag.onInventoryChanged     -= UpdateWindow;
    }
    
    public bool IsDisplayed() {
        // Displayed means the window is on the button layer and bound to a button; a window that
        // has never been opened starts on the disabled layer from Awake.
        return gameObject.layer == originialLayer && powerupButton != null;
    }
    
    public void ToggleWindow( PowerupButton powerupButton ) {
        if ( IsDisplayed() && powerupButton == this.powerupButton ) {
            OnDismiss( true );
        } else {
            // A button that shared this window is dismissed, so it gets its layer back, before the
            // window is rebound.
            if ( IsDisplayed() ) {
                OnDismiss( true );
            }
            this.powerupButton = powerupButton;
            gameObject.SetLayerRecursively( originialLayer );
                        
            if ( powerupButton != null ) {
                powerupButton.gameObject.SetLayerRecursively( disabledLayer );
            }
            
            UpdateWindow();
            
            // Runs after this window is shown, so opening one window closes any other window that
            // was open.
            if ( openedWindow != null && openedWindow != this ) {
                openedWindow.OnDismiss( true );
            }
            
            openedWindow = this;
        }
    }
    
    protected virtual void UpdateWindow() {
        if ( !IsDisplayed() ) { return; }
        
        int cost = powerupButton.Powerup.GetCost();
        
        // A cost of 0 shows text in place of a number and hides the coin icon; a cost of 150 shows
        // 150 with the icon.
        if ( cost == 0 ) {
            coins.text       = "Free!";
            coinIcon.enabled = false;
        } else {
            coins.text       = cost.ToString();
            coinIcon.enabled = true;
        }
        
        for(int i = 0; i < coinsCenter.Length; i++) {
            coinsCenter[i].Align();
        }
        
        nameDisplay.text = powerupButton.GetName();
    }
    
    public virtual void OnDismiss() {
        OnDismiss( false );
    }
    
    public void OnDismiss( bool forceDismiss ) {
        if ( openedWindow == this ) {
            openedWindow = null;
        }
        gameObject.SetLayerRecursively( disabledLayer );
        
        if ( powerupButton != null ) {
            powerupButton.gameObject.SetLayerRecursively( originialLayer );
        }
    }
}
