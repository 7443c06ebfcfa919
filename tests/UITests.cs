/*
 * Drives UI components with simulated touches at pixel positions and checks buttons, toggles, drag
 * scrolling, the menu stack with backgrounds and timed transitions, a shared powerup window,
 * back-button routing, nested pauses and a sliding popup. Receiver counts the messages that
 * listeners send it by method name. Button builds a hit-testable element whose tap and cancel
 * listeners point at a receiver. Touch holds one finger for one frame, and Tap is down, up and
 * release, three frames in all. Facts that change scene-wide objects such as the menu manager
 * restore them in finally blocks.
 */
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Menus, touches on UI elements, button events, pause and sliding popups (jobs 32 and 33). The
/// start scene's UI camera looks along +z from z -10, so the middle of the screen is at x 0, y 0.
/// </summary>
public class UITests
{
	/// <summary>What a button's listeners sent.</summary>
	public class Receiver : MonoBehaviour
	{
		/// <summary>
		/// Counters bumped by the methods below. Listeners reach those methods by name, so the
		/// names must match the methodName strings set in the facts.
		/// </summary>
		public int tapped;
		public int canceled;
		public int backs;

		void Tapped()
		{
			tapped++;
		}

		void Canceled()
		{
			canceled++;
		}

		void BackButtonPressed()
		{
			backs++;
		}
	}

	/// <summary>
	/// Pixel position. With the 640-pixel-high screen used below, 320 is half the height.
	/// </summary>
	static readonly Vector2 Middle = new Vector2(480f, 320f);

	/// <summary>A button on the UI layer at the middle of the screen, its taps and cancels heard by the receiver.</summary>
	static UIButton Button(Receiver receiver, bool blockInput)
	{
		GameObject go = GameObject.CreatePrefab("Button");
		// The Buttons UI layer is the one the facts' touches hit. blockInput comes from the
		// caller.
		go.layer = LayerMask.NameToLayer("Buttons UI");
		go.AddComponent<BoxCollider>();
		go.AddComponent<UIElement>().blockInput = blockInput;
		UIButton button = go.AddComponent<UIButton>();
		button.onTappedEvent.listeners = new Invoker.Listener[] { new Invoker.Listener { target = receiver.gameObject, methodName = "Tapped" } };
		button.onCanceledEvent.listeners = new Invoker.Listener[] { new Invoker.Listener { target = receiver.gameObject, methodName = "Canceled" } };
		return button;
	}

	static Receiver NewReceiver()
	{
		return new GameObject("Receiver").AddComponent<Receiver>();
	}

	static void Touch(TouchPhase phase, Vector2 position)
	{
		// tapCount is 1 only on Ended, so only a release counts as a tap.
		Input.SetTouches(new Touch { fingerId = 1, phase = phase, position = position, tapCount = phase == TouchPhase.Ended ? 1 : 0 });
		Game.Frames(1);
	}

	/// <summary>A tap: down, up, then no touch.</summary>
	internal static void Tap(Vector2 position)
	{
		Touch(TouchPhase.Began, position);
		Touch(TouchPhase.Ended, position);
		Input.SetTouches();
		Game.Frames(1);
	}

	[Fact]
	public void TouchOnButtonColliderFiresItsListenerAndIsProcessed()
	{
		Game.Reset();
		Receiver receiver = NewReceiver();
		UIButton button = Button(receiver, true);
		Engine.AddScene(button.gameObject);
		Game.Frames(1);

		// Began on the collider marks input slot 0 as processed, and Ended fires the tap listener.
		Touch(TouchPhase.Began, Middle);
		Assert.True(InputManager.inputData[0].processed);
		Touch(TouchPhase.Ended, Middle);
		Assert.Equal(1, receiver.tapped);

		// Beside the collider the touch reaches nothing and is left to the game.
		Touch(TouchPhase.Began, new Vector2(100f, 100f));
		Assert.False(InputManager.inputData[0].processed);
		Touch(TouchPhase.Ended, new Vector2(100f, 100f));
		Assert.Equal(1, receiver.tapped);

		// A blocker in front of the button, an element that passes input on, stops the tap.
		GameObject blocker = GameObject.CreatePrefab("Blocker");
		blocker.layer = button.gameObject.layer;
		blocker.transform.parent = button.transform;
		blocker.transform.localPosition = new Vector3(0f, 0f, -1f);
		blocker.AddComponent<BoxCollider>();
		blocker.AddComponent<UIElement>().blockInput = false;
		blocker.AddComponent<UIBlockInput>();
		Engine.AddScene(blocker);
		Tap(Middle);
		Assert.Equal(1, receiver.tapped);
	}

	[Fact]
	public void TouchOnToggleMovesToItsNextStateAndFiresItsEvent()
	{
		Game.Reset();
		Receiver receiver = NewReceiver();
		GameObject toggleObject = GameObject.CreatePrefab("MusicToggle");
		toggleObject.layer = LayerMask.NameToLayer("Buttons UI");
		toggleObject.AddComponent<BoxCollider>();
		toggleObject.AddComponent<UIElement>();
		UIToggle toggle = toggleObject.AddComponent<UIToggle>();
		toggle.toggleStates = new UIToggle.ToggleState[2];
		for (int i = 0; i < 2; i++)
		{
			GameObject icon = GameObject.CreatePrefab(i == 0 ? "On" : "Off");
			icon.transform.parent = toggleObject.transform;
			icon.layer = LayerMask.NameToLayer("UI");
			InvokerComponent activated = icon.AddComponent<InvokerComponent>();
			activated.invoker.listeners = new Invoker.Listener[] { new Invoker.Listener { target = receiver.gameObject, methodName = "Tapped" } };
			// The Disabled layer's bit is the layer an inactive state's icon moves to.
			toggle.toggleStates[i] = new UIToggle.ToggleState { toggleStateObject = icon, deactivatedLayerMask = 1 << LayerMask.NameToLayer("Disabled"), onActivatedEvent = activated };
		}
		Engine.AddScene(toggleObject);
		Game.Frames(1);

		// One tap moves the index from 0 to 1 and fires one activated event. Icon 0 moves to
		// Disabled, while icon 1 stays on UI.
		Tap(Middle);
		Assert.Equal(1, toggle.CurrentToggleStateIndex);
		Assert.Equal(1, receiver.tapped);
		Assert.Equal(LayerMask.NameToLayer("Disabled"), toggle.toggleStates[0].toggleStateObject.layer);
		Assert.Equal(LayerMask.NameToLayer("UI"), toggle.toggleStates[1].toggleStateObject.layer);
	}

	[Fact]
	public void DragScrollPastItsThresholdCancelsTheButtonOnIt()
	{
		Game.Reset();
		Receiver receiver = NewReceiver();
		GameObject list = GameObject.CreatePrefab("ScrollList");
		list.layer = LayerMask.NameToLayer("Buttons UI");
		// The list sits behind the button at z 1 with a 10 by 10 collider. dynamicExtents is off,
		// so its extents stay fixed.
		list.transform.position = new Vector3(0f, 0f, 1f);
		list.AddComponent<BoxCollider>().size = new Vector3(10f, 10f, 1f);
		list.AddComponent<Rigidbody>();
		list.AddComponent<UIElement>();
		UIDragScroll scroll = list.AddComponent<UIDragScroll>();
		scroll.scrollThreshold = 20f;
		scroll.dynamicExtents = false;
		UIButton button = Button(receiver, false);
		button.ignoreInputOnMove = true;
		button.transform.parent = list.transform;
		Engine.AddScene(list);
		Game.Frames(1);

		Touch(TouchPhase.Began, Middle);
		// An 8-pixel move is under the 20-pixel threshold, so nothing is cancelled and the list
		// stays put.
		Touch(TouchPhase.Moved, Middle + new Vector2(0f, 8f));
		Assert.Equal(0, receiver.canceled);
		Assert.Equal(0f, list.transform.position.y);
		// At 64 pixels the drag passes the threshold. The button gets its cancel and never its
		// tap.
		Touch(TouchPhase.Moved, Middle + new Vector2(0f, 64f));
		Assert.Equal(1, receiver.canceled);
		Touch(TouchPhase.Ended, Middle + new Vector2(0f, 64f));
		Input.SetTouches();
		Game.Frames(1);

		Assert.Equal(0, receiver.tapped);
		// 64 pixels of the 640-pixel screen, 10 units high.
		Assert.Equal(1f, list.transform.position.y, 3);
		// Once cancelled, the button is back on the Buttons UI layer.
		Assert.Equal(LayerMask.NameToLayer("Buttons UI"), button.gameObject.layer);
	}

	[Fact]
	public void MenusPushPopAndClearWithBackgroundsAndBlockInputWhileMoving()
	{
		Game.Reset();
		UIMenuManager menus = UIMenuManager.GetInstance();
		UIMenu first = menus.GetMenu("TransiantScreen");
		UIMenu goals = menus.GetMenu("MiniGoalsScreen");
		UIMenu loading = menus.GetMenu("LoadingScreen");
		UIMenu logo = menus.GetMenu("LogoScreen");
		// The scene's data for this test: backgrounds, and half a second of animation each way.
		first.menuBackground = loading;
		goals.menuBackground = logo;
		goals.keepCurrentBackground = false;
		Animation animation = goals.gameObject.AddComponent<Animation>();
		goals.animationComponent = animation;
		goals.transitions = new UIMenu.UIMenuTransition[2];
		for (int i = 0; i < 2; i++)
		{
			AnimationClip clip = new AnimationClip();
			clip.name = "Goals" + i;
			clip.length = 0.5f;
			animation.AddClip(clip, clip.name);
			// Index 0 and 1 become the two transition directions, each with one 0.5 s clip.
			goals.transitions[i] = new UIMenu.UIMenuTransition { direction = (UIMenu.UIMenuTransition.Direction)i, animations = new AnimationClip[] { clip } };
		}
		Receiver receiver = NewReceiver();
		UIButton button = Button(receiver, true);
		Engine.AddScene(button.gameObject);
		try
		{
			menus.TransitionToMenu("TransiantScreen", UIMenuManager.TransitionType.Forward, UIMenuManager.StackOptions.Clear, UIMenuManager.TransitionOptions.BothInstant);
			Assert.True(loading.gameObject.activeSelf);

			// Push returns the 0.5 s transition time. Taps are ignored until it ends: 25 frames at
			// 0.02 s cover it.
			Assert.Equal(0.5f, menus.TransitionToMenu("MiniGoalsScreen", UIMenuManager.TransitionType.Forward, UIMenuManager.StackOptions.Push));
			Assert.True(goals.gameObject.activeSelf && logo.gameObject.activeSelf);
			// With no animation the menu and background underneath go at once.
			Assert.False(first.gameObject.activeSelf || loading.gameObject.activeSelf);
			Tap(Middle);
			Assert.Equal(0, receiver.tapped);
			Game.Frames(25);
			Tap(Middle);
			Assert.Equal(1, receiver.tapped);

			// Pop also takes 0.5 s. The menu below and its background come back at once, while the
			// popped menu stays active until its 26 frames have run.
			Assert.Equal(0.5f, menus.PopTransitionMenu());
			Assert.True(first.gameObject.activeSelf && loading.gameObject.activeSelf && goals.gameObject.activeSelf);
			Assert.False(logo.gameObject.activeSelf);
			Game.Frames(26);
			Assert.False(goals.gameObject.activeSelf);

			// A Clear drops the stacked goals and their background. Popping the only menu leaves
			// no current menu.
			menus.TransitionToMenu("MiniGoalsScreen", UIMenuManager.TransitionType.Forward, UIMenuManager.StackOptions.Push, UIMenuManager.TransitionOptions.BothInstant);
			menus.TransitionToMenu("VersusScreen", UIMenuManager.TransitionType.Forward, UIMenuManager.StackOptions.Clear, UIMenuManager.TransitionOptions.BothInstant);
			Assert.False(goals.gameObject.activeSelf || logo.gameObject.activeSelf);
			menus.PopMenu();
			Assert.Null(menus.GetCurrentMenu());

			// Back pops to a menu without a background: the background goes as on a push.
			menus.TransitionToMenu("VersusScreen", UIMenuManager.TransitionType.Forward, UIMenuManager.StackOptions.Push, UIMenuManager.TransitionOptions.BothInstant);
			menus.TransitionToMenu("MiniGoalsScreen", UIMenuManager.TransitionType.Forward, UIMenuManager.StackOptions.Push, UIMenuManager.TransitionOptions.BothInstant);
			// The button now calls PopTransitionMenu on the manager by name, so the pop runs from
			// a tap.
			button.onTappedEvent.listeners = new Invoker.Listener[] { new Invoker.Listener { target = menus.gameObject, methodName = "PopTransitionMenu" } };
			Tap(Middle);
			Assert.Equal("VersusScreen", menus.GetCurrentMenu().name);
			Assert.False(logo.gameObject.activeSelf);
			// The tap's pop still has goals animating out.
			Assert.True(menus.Transitioning);
			// An instant push and pop made while that transition is still running land back on
			// VersusScreen, with no background.
			menus.TransitionToMenu("MiniGoalsScreen", UIMenuManager.TransitionType.Forward, UIMenuManager.StackOptions.Push, UIMenuManager.TransitionOptions.BothInstant);
			menus.PopMenu();
			Assert.Equal("VersusScreen", menus.GetCurrentMenu().name);
			Assert.False(logo.gameObject.activeSelf);
		}
		finally
		{
			// The test's changes to shared menus are undone so later facts see them unchanged.
			first.menuBackground = null;
			goals.menuBackground = null;
			goals.transitions = new UIMenu.UIMenuTransition[0];
			Object.Destroy(animation);
		}
	}

	[Fact]
	public void ADefaultMenuGivenAsThePrefabOfARegisteredMenuIsShownOnStart()
	{
		Game.Reset();
		UIMenuManager menus = UIMenuManager.GetInstance();
		GameObject prefab = GameObject.CreatePrefab("DefaultScreen");
		UIMenu defaultMenu = prefab.AddComponent<UIMenu>();
		GameObject go = GameObject.CreatePrefab("OtherMenuManager");
		UIMenuManager other = go.AddComponent<UIMenuManager>();
		other.menuTransform = go.transform;
		// The default menu's component lives on a registered prefab. The current menu is an
		// instance with the prefab's name, not the prefab's own component.
		other.menusPrefabs = new GameObject[] { prefab };
		other.defaultMenu = defaultMenu;
		try
		{
			Engine.AddScene(go);
			Assert.Equal("DefaultScreen", other.GetCurrentMenu().name);
			Assert.NotSame(defaultMenu, other.GetCurrentMenu());
		}
		finally
		{
			Object.Destroy(go);
			// Sets the private static singleton field back to the first manager, so later
			// GetInstance calls return it and not the destroyed one.
			typeof(UIMenuManager).GetField("uiMenuManagerInstance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, menus);
		}
	}

	[Fact]
	public void APowerupWindowSharedByTwoButtonsGivesTheFirstItsLayerBackWhenTheSecondOpensIt()
	{
		Game.Reset();
		PowerupButton first = Game.MulliganButton().hudButton;
		PowerupButton second = Game.MulliganButton().hudButton;
		PowerupPurchaseWindow window = first.purchaseWindow;
		// Detaching the window from the first button lets both buttons share one window.
		window.transform.parent = null;
		second.purchaseWindow = window;
		int buttons = LayerMask.NameToLayer("Buttons UI");
		first.gameObject.layer = second.gameObject.layer = buttons;

		// Each button's tap toggles the window.
		first.ToggleWindow();
		second.ToggleWindow();
		Assert.True(window.IsDisplayed());
		Assert.Equal(buttons, first.gameObject.layer);
		Assert.Equal(LayerMask.NameToLayer("Disabled"), second.gameObject.layer);
	}

	[Fact]
	public void BackButtonGoesToTheMenuThatHandlesItOtherwiseTheGameIsDismissed()
	{
		Game.Reset();
		UIMenuManager menus = UIMenuManager.GetInstance();
		menus.ShowMenu("CourseSelectMapScreen", UIMenuManager.StackOptions.Clear);
		Receiver map = NewReceiver();
		// The receiver under the map menu takes BackButtonPressed, and no dismiss is sent.
		map.transform.parent = menus.GetMenu("CourseSelectMapScreen").transform;
		try
		{
			Game.FromHost("{\"Message\":" + (int)Cymetec.BridgeMessage.CommandUnityBackButtonPressed + "}");
			Assert.Equal(1, map.backs);
			Assert.DoesNotContain(Game.Sent(), (System.Collections.Generic.Dictionary<string, object> m) => System.Convert.ToInt32(m["Message"]) == (int)Cymetec.BridgeMessage.CommandClientInterruptTurnAndDismiss);

			// VersusScreen does not take the back button, so the game asks the host to interrupt
			// the turn and dismiss.
			menus.ShowMenu("VersusScreen", UIMenuManager.StackOptions.Clear);
			Game.FromHost("{\"Message\":" + (int)Cymetec.BridgeMessage.CommandUnityBackButtonPressed + "}");
			Assert.NotNull(Game.WaitForSent((int)Cymetec.BridgeMessage.CommandClientInterruptTurnAndDismiss));
		}
		finally
		{
			Object.Destroy(map.gameObject);
		}
	}

	[Fact]
	public void PauseButtonPausesAndPausesNestAndSwallowInputWhilePaused()
	{
		Game.Reset();
		Receiver receiver = null;
		GameObject scaffold = null;
		// The loaded level's pause button, a listener naming PauseStatic (an overloaded static
		// method), and a scaffold taken down after the button's post-load.
		System.Action<string> level = (string name) =>
		{
			receiver = NewReceiver();
			UIButton pause = Button(receiver, true);
			// The pause button keeps its receiver listener and adds a static call to PauseStatic
			// by class name.
			pause.onTappedEvent.listeners = new Invoker.Listener[] { pause.onTappedEvent.listeners[0], new Invoker.Listener { staticClassName = "PauseGameControl", methodName = "PauseStatic" } };
			scaffold = GameObject.CreatePrefab("Scaffold");
			scaffold.AddComponent<DisableOnPostLoad>();
			Engine.AddScene(pause.gameObject, scaffold);
		};
		Engine.onLevelLoaded += level;
		try
		{
			Application.LoadLevel("PauseTestLevel");
			// Three frames cover the load and its post-load, which takes the scaffold down.
			Game.Frames(3);
			Assert.True(scaffold == null);
		}
		finally
		{
			Engine.onLevelLoaded -= level;
		}

		Tap(Middle);
		Assert.Equal(1, receiver.tapped);
		Assert.True(PauseGameControl.Paused);
		// A second pause nests on the first. One unpause then still leaves time scale 0 and audio
		// paused, and taps are swallowed.
		PauseGameControl.PauseStatic(false);
		PauseGameControl.UnpauseStatic();
		Assert.Equal(0f, Time.timeScale);
		Assert.True(AudioListener.pause);
		Tap(Middle);
		Assert.Equal(1, receiver.tapped);

		// The second unpause restores time scale 1 and audio, and taps work again.
		PauseGameControl.UnpauseStatic();
		Assert.Equal(1f, Time.timeScale);
		Assert.False(AudioListener.pause);
		Tap(Middle);
		Assert.Equal(2, receiver.tapped);
	}

	[Fact]
	public void PopupSlidOffAndShownAgainStaysOnScreen()
	{
		Game.Reset();
		GameObject popup = GameObject.CreatePrefab("RetryWindow");
		AnimationClip on = new AnimationClip();
		on.name = "SlideOn";
		// A 0.2 s slide-on is 10 frames.
		on.length = 0.2f;
		popup.AddComponent<Animation>().AddClip(on, on.name);
		SlideOnOff slide = popup.AddComponent<SlideOnOff>();
		slide.slideOn = on;
		slide.disableAfterSlideOff = true;
		Engine.AddScene(popup);

		slide.SlideOn();
		Game.Frames(3);
		// A second slide on while the first plays is ignored, and the automatic slide off still comes.
		slide.ignoreDoubleSlides = true;
		slide.SlideOn();
		// Eighteen frames after the first slide-on, the slide-off has run and disableAfterSlideOff
		// has deactivated the popup.
		Game.Frames(15);
		Assert.False(popup.activeSelf);

		popup.SetActive(true);
		Game.Frames(1);
		Assert.True(popup.activeSelf);
		// Reactivated by hand, the popup slides on again and stays on screen.
		slide.SlideOn();
		Game.Frames(3);
		Assert.True(popup.activeSelf);
		Assert.True(slide.OnScreen());

		// A level loads while it is on screen: it goes with the level, and nothing goes wrong.
		TextWriter console = System.Console.Out;
		StringWriter log = new StringWriter();
		// Console output is captured so the load can be checked for logged exceptions.
		System.Console.SetOut(log);
		try
		{
			Application.LoadLevel("NextLevel");
			Game.Frames(2);
		}
		finally
		{
			System.Console.SetOut(console);
		}
		// The popup was part of the old level and goes with it.
		Assert.True(popup == null);
		Assert.DoesNotContain("Exception", log.ToString());
	}
}
