/*
 * Keeps a named set of UIMenu instances, built from prefabs under menuTransform in Awake, plus a
 * stack whose top entry is the current menu. The transition and pop methods deactivate or animate
 * Off the top, reshape the stack, then activate or animate On whatever ends up on top. They swap a
 * separate background menu when the new menu uses a different one and doesn't set
 * keepCurrentBackground. Animation durations are combined by maximum into transitioning, which
 * Update counts down and Transitioning reports. Setup relies on InitialisationController calling
 * Initialise, which shows the default menu, and OnPostLoad, which shows any menu queued by
 * SetPostLoadMenu.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;

public class UIMenuManager : MonoBehaviour
{
	public enum TransitionOptions
	{
		TransitionBoth,
		TransitionOnOnly,
		TransitionOffOnly,
		BothInstant
	}
	
	public enum StackOptions
	{
		Push,
		Pop,
		Clear
	}
	
	public enum TransitionType
	{
		Forward,
		Back,
		ForwardAlternative
	}
	
	/// <summary>
	/// Raised before the stack changes: on every TransitionToMenu call, and in PopMenu and
	/// PopTransitionMenu unless the stack is empty.
	/// </summary>
	public static event Action onUIMenuTransition;
	
	/// <summary>
	/// Set in Awake; GetInstance returns whichever manager woke last.
	/// </summary>
	private static UIMenuManager uiMenuManagerInstance;
	public UIMenu defaultMenu;
	public bool hideAllOnStart;
	public GameObject[] menusPrefabs;
	public Transform menuTransform;
	public UIMenuManager.TransitionType defaultTransitionType;
	/// <summary>
	/// Seconds left of the longest transition started; Update counts it down and it may drop below
	/// zero.
	/// </summary>
	private float transitioning;
	private UIMenu menuBackground;
	/// <summary>
	/// A null entry stands for an empty screen; it is pushed when an empty menu name is shown.
	/// </summary>
	private List<UIMenu> menuStack = new List<UIMenu>(10);
	/// <summary>
	/// Maps a menu name to its UIMenu instance; Awake names each instance after its prefab so that
	/// prefab references resolve by name.
	/// </summary>
	private Hashtable menusDirectory = new Hashtable();
	/// <summary>
	/// Kept apart from postLoadMenu so that a null menu can be requested, which OnPostLoad turns
	/// into an empty screen.
	/// </summary>
	private bool postLoadMenuSet;
	private UIMenu postLoadMenu;
	private bool initialised;
	
	public bool Transitioning
	{
		get
		{
			return this.transitioning > 0f;
		}
	}
	
	public bool DontDetectInputBecauseOfTransition
	{
		get
		{
			// True only while a transition runs and the current menu is absent or doesn't allow
			// input during transitions.
			return (this.GetCurrentMenu() == null || !this.GetCurrentMenu().DetectInputOnTransition) && this.Transitioning;
		}
	}
	
	public static UIMenuManager GetInstance()
	{
		return UIMenuManager.uiMenuManagerInstance;
	}
	
	public void SetDefaultMenu(string defaultMenuName)
	{
		if (this.menusDirectory.ContainsKey(defaultMenuName))
		{
			this.defaultMenu = this.menusDirectory[defaultMenuName] as UIMenu;
		}
	}
	
	private void Awake()
	{
		UIMenuManager.uiMenuManagerInstance = this;
		for (int i = 0; i < this.menusPrefabs.Length; i++)
		{
			if (this.menusPrefabs[i] != null)
			{
				GameObject menuObject = UnityEngine.Object.Instantiate(this.menusPrefabs[i], this.menuTransform.position, this.menuTransform.rotation) as GameObject;
				menuObject.transform.parent = this.menuTransform;
				// Instantiate appends "(Clone)" to the object name; restoring the prefab's name
				// makes the directory key match the prefab.
				menuObject.name = this.menusPrefabs[i].name;
				UIMenu menu = menuObject.GetComponent<UIMenu>();
				if (menu != null)
				{
					// On a duplicate name the first instance stays registered; later ones remain
					// in the scene but can't be reached by name.
					if (!this.menusDirectory.ContainsKey(menu.name))
					{
						this.menusDirectory.Add(menu.name, menu);
					}
					else
					{
						Debug.LogError(base.GetType().Name + ".Start() Two menus are called " + menu.name + ". This menu will be skipped.");
					}
				}
			}
		}
		// OnPostLoad shows any menu queued with SetPostLoadMenu; Initialise does the one-time
		// setup.
		InitialisationController.RegisterPostLoadMessageObject(this.OnPostLoad);
		InitialisationController.RegisterPostLoadMessageObject2(this.Initialise);
	}

        private void OnDestroy()
        {
            InitialisationController.UnregisterPostLoadMessageObject(this.OnPostLoad);
        }

        public void OnPostLoad()
	{
		// Clear makes the queued menu the only stack entry; the request is consumed either way, so
		// it applies once.
		if (this.postLoadMenuSet)
		{
			this.TransitionToMenu(this.postLoadMenu, this.defaultTransitionType, UIMenuManager.StackOptions.Clear, UIMenuManager.TransitionOptions.TransitionBoth);
		}
		this.postLoadMenu = null;
		this.postLoadMenuSet = false;
	}
	
	public void SetPostLoadMenu(UIMenu newPostLoadMenu)
	{
		this.postLoadMenuSet = true;
		this.postLoadMenu = newPostLoadMenu;
	}
	
	private void OnEnable()
	{
	}
	
	public void Initialise()
	{
		if (this.initialised)
		{
			return;
		}
		this.initialised = true;
		foreach (UIMenu menu in this.menusDirectory.Values)
		{
			// With hideAllOnStart every registered instance is deactivated recursively before the
			// default menu is shown.
			if (this.hideAllOnStart && menu != null)
			{
				GameObjectExtensions.SetActiveRecursivelyNoAlloc(menu.gameObject, false);
			}
		}
		if (this.defaultMenu != null)
		{
			// Looked up by name, as the directory is keyed, so a prefab whose instance is already
			// registered is shown as that instance.
			if (!this.menusDirectory.ContainsKey(this.defaultMenu.name))
			{
				Debug.LogWarning(base.GetType().Name + " " + base.name + " default menu " + this.defaultMenu.GetType().Name + " " + this.defaultMenu.name + " is not contained in the menus list. Adding default menu to menus.");
				this.menusDirectory.Add(this.defaultMenu.name, this.defaultMenu);
			}
			// On an empty stack Pop removes nothing, so the default menu becomes the only entry;
			// otherwise it replaces the top.
			this.TransitionToMenu(this.defaultMenu.name, UIMenuManager.TransitionType.Forward, UIMenuManager.StackOptions.Pop, UIMenuManager.TransitionOptions.TransitionBoth);
		}
		else
		{
			// An empty name pushes a null entry, so the stack starts with an empty screen.
			this.ShowMenu(string.Empty, UIMenuManager.StackOptions.Pop);
		}
		InitialisationController.UnregisterPostLoadMessageObject(this.Initialise);
	}
	
	public void ShowMenu(UIMenu menu, UIMenuManager.StackOptions stackOption)
	{
		this.ShowMenu(menu.name, stackOption);
	}
	
	public void ShowMenu(string menuName, UIMenuManager.StackOptions stackOption)
	{
		// BothInstant sets neither transitionOff nor transitionOn, so the old menu and background
		// are deactivated and the new ones activated with no Transition calls, and the duration
		// stays 0.
		this.TransitionToMenu(menuName, this.defaultTransitionType, stackOption, UIMenuManager.TransitionOptions.BothInstant);
	}
	
	public float TransitionToMenu(TransitionToMenuParameters parameters)
	{
		return this.TransitionToMenu(parameters.menuName, parameters.transitionType, parameters.stackOption, parameters.transitionOption);
	}
	
	public float TransitionToMenu(UIMenu menu, UIMenuManager.TransitionType transitionType, UIMenuManager.StackOptions stackOption, UIMenuManager.TransitionOptions transitionOption)
	{
		return this.TransitionToMenu(menu != null ? menu.name : string.Empty, transitionType, stackOption, transitionOption);
	}
	
	public float TransitionToMenu(UIMenu menu, UIMenuManager.TransitionType transitionType, UIMenuManager.StackOptions stackOption)
	{
		return this.TransitionToMenu(menu.name, transitionType, stackOption, UIMenuManager.TransitionOptions.TransitionBoth);
	}
	
	public float TransitionToMenu(string menuName, UIMenuManager.TransitionType transitionType, UIMenuManager.StackOptions stackOption)
	{
		return this.TransitionToMenu(menuName, transitionType, stackOption, UIMenuManager.TransitionOptions.TransitionBoth);
	}
	
	/// <summary>
	/// Compares by name, so a prefab reference and its instance count as the same menu.
	/// </summary>
	private bool AreUIMenusTheSame(UIMenu one, UIMenu two)
	{
		if (one == null && two == null)
		{
			return true;
		}
		if (one == null || two == null)
		{
			return false;
		}
		return one.name == two.name;
	}
	
	/// <summary>
	/// Maps a prefab reference to the instance in the directory by name; returns null for an
	/// unregistered name or no menu.
	/// </summary>
	private UIMenu GetUIMenuInstance(UIMenu menuOrPrefab)
	{
		if (menuOrPrefab != null && this.menusDirectory.ContainsKey(menuOrPrefab.name))
		{
			return this.menusDirectory[menuOrPrefab.name] as UIMenu;
		}
		return null;
	}
	
	/// <summary>
	/// Tears down the top menu (animated Off or deactivated), applies stackOption to the old top,
	/// then pushes and activates the named menu. Example: stack [A], where A and B share background
	/// G, and TransitionToMenu("B", Forward, Push, TransitionBoth). changeBackground is false, A
	/// animates Off, the stack becomes [A, B], B animates On, G stays, and the result is max(A off,
	/// B on). With Pop, B would replace A instead.
	/// </summary>
	public float TransitionToMenu(string menuName, UIMenuManager.TransitionType transitionType, UIMenuManager.StackOptions stackOption, UIMenuManager.TransitionOptions transitionOption)
	{
		bool transitionOff = transitionOption == UIMenuManager.TransitionOptions.TransitionOffOnly || transitionOption == UIMenuManager.TransitionOptions.TransitionBoth;
		bool transitionOn = transitionOption == UIMenuManager.TransitionOptions.TransitionOnOnly || transitionOption == UIMenuManager.TransitionOptions.TransitionBoth;
		UIMenu newMenu = null;
		bool changeBackground = true;
		// An unknown name leaves newMenu null and changeBackground true, so the current background
		// is still removed and the stack still popped or cleared, but nothing is pushed.
		if (this.menusDirectory.ContainsKey(menuName))
		{
			newMenu = this.menusDirectory[menuName] as UIMenu;
			if (newMenu.keepCurrentBackground || this.AreUIMenusTheSame(newMenu.menuBackground, this.menuBackground))
			{
				changeBackground = false;
			}
		}
		if (UIMenuManager.onUIMenuTransition != null)
		{
			UIMenuManager.onUIMenuTransition();
		}
		float duration = 0f;
		if (this.menuStack.Count > 0)
		{
			UIMenu currentMenu = this.menuStack[this.menuStack.Count - 1];
			if (currentMenu != null)
			{
				if (transitionOff)
				{
					duration = currentMenu.Transition(transitionType, UIMenu.UIMenuTransition.Direction.Off);
				}
				else
				{
					currentMenu.Deactivate();
				}
				if (changeBackground && this.menuBackground != null)
				{
					if (transitionOff)
					{
						duration = Mathf.Max(duration, this.menuBackground.Transition(transitionType, UIMenu.UIMenuTransition.Direction.Off));
					}
					else
					{
						this.menuBackground.Deactivate();
					}
					this.menuBackground = null;
				}
			}
			// Push needs no case: the old top stays below the new menu.
			switch (stackOption)
			{
			case UIMenuManager.StackOptions.Pop:
				this.menuStack.RemoveAt(this.menuStack.Count - 1);
				break;
			case UIMenuManager.StackOptions.Clear:
				this.menuStack.Clear();
				break;
			}
		}
		if (newMenu != null)
		{
			this.menuStack.Add(newMenu);
			newMenu.Activate(this);
			if (transitionOn)
			{
				duration = Mathf.Max(duration, newMenu.Transition(transitionType, UIMenu.UIMenuTransition.Direction.On));
			}
			// The background is looked up by name so the registered instance, not a prefab
			// reference, is activated; an unregistered background leaves none shown.
			if (changeBackground && newMenu.menuBackground != null && this.menusDirectory.ContainsKey(newMenu.menuBackground.name))
			{
				this.menuBackground = this.menusDirectory[newMenu.menuBackground.name] as UIMenu;
				this.menuBackground.Activate(this);
				if (transitionOn)
				{
					duration = Mathf.Max(duration, this.menuBackground.Transition(transitionType, UIMenu.UIMenuTransition.Direction.On));
				}
			}
		}
		else if (menuName == string.Empty)
		{
			this.menuStack.Add(null);
		}
		else
		{
			Debug.LogWarning(base.GetType().Name + ".TransitionToMenu(): " + typeof(UIMenu).Name + " " + menuName + " is not contained in " + base.GetType().Name + " " + base.gameObject.name + ".");
		}
		this.transitioning = duration;
		return duration;
	}
	
	/// <summary>
	/// Swaps only the background and leaves the stack alone. The match is by reference against the
	/// current instance. An unknown or empty name leaves background null, so the current background
	/// is removed and nothing replaces it.
	/// </summary>
	public float TransitionMenuBackground(string backgroundName, UIMenuManager.TransitionType transitionType, UIMenuManager.TransitionOptions transitionOption)
	{
		float duration = 0f;
		bool transitionOff = transitionOption == UIMenuManager.TransitionOptions.TransitionOffOnly || transitionOption == UIMenuManager.TransitionOptions.TransitionBoth;
		bool transitionOn = transitionOption == UIMenuManager.TransitionOptions.TransitionOnOnly || transitionOption == UIMenuManager.TransitionOptions.TransitionBoth;
		UIMenu background = null;
		bool changeBackground = true;
		if (this.menusDirectory.ContainsKey(backgroundName))
		{
			background = this.menusDirectory[backgroundName] as UIMenu;
			if (background == this.menuBackground)
			{
				changeBackground = false;
			}
		}
		if (changeBackground && this.menuBackground != null)
		{
			if (transitionOff)
			{
				duration = Mathf.Max(duration, this.menuBackground.Transition(transitionType, UIMenu.UIMenuTransition.Direction.Off));
			}
			else
			{
				this.menuBackground.Deactivate();
			}
			this.menuBackground = null;
		}
		if (changeBackground && background != null)
		{
			this.menuBackground = background;
			this.menuBackground.Activate(this);
			if (transitionOn)
			{
				duration = Mathf.Max(duration, this.menuBackground.Transition(transitionType, UIMenu.UIMenuTransition.Direction.On));
			}
		}
		return duration;
	}
	
	/// <summary>
	/// Instant counterpart of PopTransitionMenu: it deactivates the top and reactivates the entry
	/// below with no Transition calls. It switches to that menu's background unless the menu keeps
	/// the current one. transitioning is reset to 0.
	/// </summary>
	public void PopMenu()
	{
		if (this.menuStack.Count <= 0)
		{
			Debug.LogWarning(base.GetType().Name + ".PopMenu(): Trying to Pop to a menu when the menu stack is empty.");
			return;
		}
		if (UIMenuManager.onUIMenuTransition != null)
		{
			UIMenuManager.onUIMenuTransition();
		}
		UIMenu menu = this.menuStack[this.menuStack.Count - 1];
		if (menu != null)
		{
			menu.Deactivate();
		}
		this.menuStack.RemoveAt(this.menuStack.Count - 1);
		menu = (this.menuStack.Count > 0) ? this.menuStack[this.menuStack.Count - 1] : null;
		if (this.menuStack.Count > 0 && menu != null)
		{
			menu.Activate(this);
			UIMenu backgroundInstance = this.GetUIMenuInstance(menu.menuBackground);
			if (!this.AreUIMenusTheSame(this.menuBackground, backgroundInstance) && !menu.keepCurrentBackground)
			{
				if (this.menuBackground != null)
				{
					this.menuBackground.Deactivate();
					this.menuBackground = null;
				}
				if (backgroundInstance != null)
				{
					this.menuBackground = backgroundInstance;
					this.menuBackground.Activate(this);
				}
			}
		}
		else if (this.menuBackground != null)
		{
			// Nothing, or an empty-screen entry, is left on top, so the background goes too.
			this.menuBackground.Deactivate();
			this.menuBackground = null;
		}
		this.transitioning = 0f;
	}
	
	public float PopTransitionMenu()
	{
		return this.PopTransitionMenu(this.defaultTransitionType, 1);
	}
	
	public float PopTransitionMenu(UIMenuManager.TransitionType transitionType)
	{
		return this.PopTransitionMenu(transitionType, 1);
	}
	
	/// <summary>
	/// Collapses the stack to [bottom, top] and pops once, so only the top animates Off and the
	/// bottom animates On; menus in between are dropped without Deactivate calls. With one entry or
	/// none, nothing happens and 0 is returned.
	/// </summary>
	public float TransitionToBottomMenu(UIMenuManager.TransitionType transitionType)
	{
		if (this.menuStack.Count <= 1)
		{
			return 0f;
		}
		UIMenu topMenu = this.menuStack[this.menuStack.Count - 1];
		UIMenu bottomMenu = this.menuStack[0];
		this.menuStack.Clear();
		this.menuStack.Add(bottomMenu);
		this.menuStack.Add(topMenu);
		return this.PopTransitionMenu(transitionType, 1);
	}
	
	/// <summary>
	/// Only the current top is animated Off; further popped entries are just removed. Example:
	/// stack [A, B, C] with popCount 2 animates C Off, leaves [A], then activates A and animates it
	/// On. A popCount above the stack size stops once the stack is empty.
	/// </summary>
	public float PopTransitionMenu(UIMenuManager.TransitionType transitionType, int popCount)
	{
		if (this.menuStack.Count <= 0)
		{
			Debug.LogWarning(base.GetType().Name + ".PopMenu(): Trying to Pop to a menu when the menu stack is empty.");
			return 0f;
		}
		if (UIMenuManager.onUIMenuTransition != null)
		{
			UIMenuManager.onUIMenuTransition();
		}
		float duration = 0f;
		UIMenu menu = this.menuStack[this.menuStack.Count - 1];
		if (menu != null)
		{
			duration = menu.Transition(transitionType, UIMenu.UIMenuTransition.Direction.Off);
		}
		while (this.menuStack.Count > 0 && popCount > 0)
		{
			popCount--;
			this.menuStack.RemoveAt(this.menuStack.Count - 1);
		}
		menu = null;
		if (this.menuStack.Count > 0)
		{
			menu = this.menuStack[this.menuStack.Count - 1];
		}
		if (menu != null)
		{
			menu.Activate(this);
			duration = Mathf.Max(duration, menu.Transition(transitionType, UIMenu.UIMenuTransition.Direction.On));
			UIMenu backgroundInstance = this.GetUIMenuInstance(menu.menuBackground);
			// Compared by reference with the looked-up instance; the old background is animated
			// Off rather than deactivated.
			if (this.menuBackground != backgroundInstance && !menu.keepCurrentBackground)
			{
				if (this.menuBackground != null)
				{
					duration = Mathf.Max(duration, this.menuBackground.Transition(transitionType, UIMenu.UIMenuTransition.Direction.Off));
					this.menuBackground = null;
				}
				if (backgroundInstance != null)
				{
					this.menuBackground = backgroundInstance;
					this.menuBackground.Activate(this);
					duration = Mathf.Max(duration, this.menuBackground.Transition(transitionType, UIMenu.UIMenuTransition.Direction.On));
				}
			}
		}
		else if (this.menuBackground != null)
		{
			duration = Mathf.Max(duration, this.menuBackground.Transition(transitionType, UIMenu.UIMenuTransition.Direction.Off));
			this.menuBackground = null;
		}
		this.transitioning = duration;
		return duration;
	}
	
	public void ClearMenuStack()
	{
		this.ClearMenuStack(false);
	}
	
	/// <summary>
	/// With keepCurrentMenu the top entry stays as the only one and nothing is deactivated;
	/// otherwise the top is deactivated and the stack emptied. The background is left as it is in
	/// both cases.
	/// </summary>
	public void ClearMenuStack(bool keepCurrentMenu)
	{
		if (this.menuStack.Count <= 0)
		{
			return;
		}
		if (keepCurrentMenu)
		{
			UIMenu currentMenu = this.menuStack[this.menuStack.Count - 1];
			this.menuStack.Clear();
			this.menuStack.Add(currentMenu);
		}
		else
		{
			UIMenu currentMenu = this.menuStack[this.menuStack.Count - 1];
			if (currentMenu != null)
			{
				currentMenu.Deactivate();
			}
			this.menuStack.Clear();
		}
	}
	
	public UIMenu GetCurrentMenu()
	{
		if (this.menuStack.Count <= 0)
		{
			return null;
		}
		return this.menuStack[this.menuStack.Count - 1];
	}
	
	private void Update()
	{
		if (this.transitioning > 0f)
		{
			// Counts down by DeltaRealtime.deltaRealtime each frame; Transitioning turns false
			// once this reaches zero or below.
			this.transitioning -= DeltaRealtime.deltaRealtime;
		}
	}
	
	public UIMenu GetMenu(string name)
	{
		if (this.menusDirectory.ContainsKey(name))
		{
			return this.menusDirectory[name] as UIMenu;
		}
		return null;
	}
}
