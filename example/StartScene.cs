using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using JsonFx.Json;
using UnityEngine;

/// <summary>
/// The engine's part of loading the start scene: scenes are not written, so the objects the start
/// scene would hold (the persistent managers and the objects the code finds by type, tag or name)
/// are created here, with the inspector values the game's own data gives and defaults otherwise.
/// Missing art is a blank placeholder.
/// </summary>
public static class StartScene
{
	/// <summary>Every menu the code shows by name.</summary>
	public static readonly string[] MenuNames =
	{
		"ContinueTutorialScreen", "CourseInfoScreen", "CourseSelectMapScreen", "EndOfTutorialScreen", "HUDGameplay",
		"HUDReplay", "HUDTutorial", "LoadingScreen", "LogoScreen", "MiniGoalsScreen", "PreTurnScoreScreen",
		"ResultsScreen", "TestLaunchScreen", "TransiantScreen", "VersusScreen"
	};

	/// <summary>Builds the start scene's objects and puts them in the scene together; returns its roots.</summary>
	public static GameObject[] Build()
	{
		List<GameObject> roots = new List<GameObject>();

		GameObject initialisation = Root("InitialisationController", typeof(InitialisationController));
		roots.Add(initialisation);
		roots.Add(Root("InputManager", typeof(InputManager)));
		roots.Add(Root("PauseGameControl", typeof(PauseGameControl)));

		// The UI camera draws the UI layers; UIElementManager finds the elements under touches with it.
		GameObject uiCamera = Root("UICamera", typeof(Camera));
		uiCamera.tag = Constants.Tags.UICamera;
		uiCamera.transform.position = new Vector3(0f, 0f, -10f);
		uiCamera.camera.orthographic = true;
		uiCamera.camera.cullingMask = LayerMask.GetMask("UI", "Buttons UI");
		roots.Add(uiCamera);
		GameObject elements = Root("UIElementManager", typeof(UIElementManager));
		elements.GetComponent<UIElementManager>().uiCameras = new Camera[] { uiCamera.camera };
		roots.Add(elements);
		roots.Add(Root("DeltaRealtimeUpdater", typeof(DeltaRealtimeUpdater)));

		GameObject dynamicBin = Root("DynamicBin", typeof(DynamicBin));
		dynamicBin.tag = Constants.Tags.DynamicBin;
		roots.Add(dynamicBin);
		roots.Add(Root("ObjectPoolManager", typeof(ObjectPoolManager)));

		GameObject camera = Root("Main Camera", typeof(Camera), typeof(CameraControlParameters));
		camera.tag = "MainCamera";
		camera.GetComponent<CameraControlParameters>().gameCamera = camera.camera;
		roots.Add(camera);

		GameObject audio = Root("AudioController", typeof(AudioController), typeof(MusicController));
		MusicController music = audio.GetComponent<MusicController>();
		music.musicSource = Child(audio, "Music").AddComponent<AudioSource>();
		music.oneShotSoundSource = Child(audio, "OneShots").AddComponent<AudioSource>();
		Placeholders.Fill(music);
		audio.GetComponent<AudioController>().volumeControl.musicController = music;
		roots.Add(audio);

		GameObject courses = Root("CourseDataManager", typeof(CourseDataManager));
		Prefabs.Load("Courses.json", courses.GetComponent<CourseDataManager>());
		roots.Add(courses);

		GameObject menus = Root("UIMenuManager", typeof(UIMenuManager));
		UIMenuManager menuManager = menus.GetComponent<UIMenuManager>();
		menuManager.menuTransform = menus.transform;
		menuManager.hideAllOnStart = true;
		List<GameObject> menuPrefabs = new List<GameObject>();
		foreach (string menuName in MenuNames)
		{
			GameObject menu = GameObject.CreatePrefab(menuName);
			menu.AddComponent<UIMenu>();
			menuPrefabs.Add(menu);
		}
		GameObject hud = menuPrefabs.Find((GameObject m) => m.name == "HUDGameplay");
		GameObject banner = Child(hud, "HoleBanner");
		hud.AddComponent<HUDMessage>().recycleOnNewTouch = banner.AddComponent<RecycleOnNewTouch>();
		Placeholders.Fill(banner.AddComponent<HoleNameDisplay>());
		AchievementPopup(hud);
		Placeholders.Fill(menuPrefabs.Find((GameObject m) => m.name == "CourseInfoScreen").AddComponent<CourseInfoMenu>());
		menuPrefabs.Find((GameObject m) => m.name == "CourseSelectMapScreen").AddComponent<BackButtonHandler>();
		// The results screen's retry window: blank panels and text, on screen until the player answers.
		RetryWindow retry = Child(menuPrefabs.Find((GameObject m) => m.name == "ResultsScreen"), "RetryWindow").AddComponent<RetryWindow>();
		retry.slideOnOff = retry.gameObject.AddComponent<SlideOnOff>();
		retry.slideOnOff.automaticSlideOff = false;
		Placeholders.Fill(retry.slideOnOff);
		retry.gameObject.AddComponent<Animation>().AddClip(retry.slideOnOff.slideOn, "slideOn");
		retry.animation.AddClip(retry.slideOnOff.slideOff, "slideOff");
		retry.scoreDifference = new TextMesh[] { Child(retry.gameObject, "ScoreDifference").AddComponent<TextMesh>() };
		Placeholders.Fill(retry);
		menuManager.menusPrefabs = menuPrefabs.ToArray();
		roots.Add(menus);

		GameObject swing = Root("GolfSwingInput", typeof(GolfSwingInput), typeof(Surface));
		swing.tag = Constants.Tags.GolfSwingInput;
		GolfSwingInput swingInput = swing.GetComponent<GolfSwingInput>();
		swingInput.clubSurface = swing.GetComponent<Surface>();
		roots.Add(swing);

		GameObject flow = Root("GolfFlowController", typeof(GolfFlowController));
		flow.tag = Constants.Tags.FlowController;
		for (int i = 0; i < 2; i++)
		{
			GameObject go = Child(flow, "Golfer" + (i + 1));
			Golfer golfer = go.AddComponent<Golfer>();
			golfer.golfSwingInput = swingInput;
			golfer.turnRecorder = go.AddComponent<TurnRecorder>();
			golfer.turnReplayer = go.AddComponent<TurnReplayer>();
			golfer.turnReplayer.golfer = golfer;
			golfer.ball = Ball(go).GetComponent<Ball>();
			golfer.ball.turnRecorder = golfer.turnRecorder;
			Placeholders.Fill(golfer);
			golfer.scoreBillboardPrefab.AddComponent<TextMesh>();
		}
		roots.Add(flow);

		// The managers are the InitialisationController's persistent objects: its Awake keeps them
		// (under itself, DontDestroyOnLoad) across level loads.
		List<InitialisationParameters> persistent = new List<InitialisationParameters>();
		foreach (GameObject root in roots)
		{
			if (root != initialisation)
			{
				InitialisationParameters parameters = Child(initialisation, "InitialiseParameters_" + root.name).AddComponent<InitialisationParameters>();
				parameters.prefab = root;
				parameters.Instance = root;
				parameters.uniquelyTagged = root.tag != "Untagged";
				persistent.Add(parameters);
			}
		}
		initialisation.GetComponent<InitialisationController>().initialisationOrder = persistent.ToArray();

		// A level load builds no scene content, but each of the game's scenes holds an
		// InitialisationController, whose Start raises the post-load events again.
		Engine.onLevelLoaded += (string level) => Engine.AddScene(Root("InitialisationController", typeof(InitialisationController)));

		Engine.AddScene(roots.ToArray());
		return roots.ToArray();
	}

	private static GameObject Ball(GameObject golfer)
	{
		GameObject go = Child(golfer, "Ball");
		go.tag = Constants.Tags.Ball;
		Ball ball = go.AddComponent<Ball>();
		ball.ballCollider = go.AddComponent<SphereCollider>();
		ball.ballRigidbody = go.AddComponent<Rigidbody>();
		ball.ballSurface = go.AddComponent<Surface>();
		ball.ballOnHoleEdge = go.AddComponent<BallOnHoleEdge>();
		ball.ballOnHoleEdge.ball = ball;
		ball.ballOnHoleEnter = go.AddComponent<BallOnHoleEnter>();
		ball.ballOnHoleEnter.ball = ball;
		ball.ballOnHoleEnter.scaleTransform = go.transform;
		ball.ballOnSurface = go.AddComponent<BallOnSurface>();
		ball.ballOnWaterSurface = go.AddComponent<BallOnWaterEnter>();
		ball.ballOnSandSurface = go.AddComponent<BallOnSandEnter>();
		ball.ballOnSandSurface.sandTrailManager = go.AddComponent<TrailManager>();
		ball.ballTrailManager = go.AddComponent<TrailManager>();
		ball.speedTrailManager = go.AddComponent<TrailManager>();
		foreach (TrailManager trailManager in go.GetComponents<TrailManager>())
		{
			Placeholders.Fill(trailManager);
		}
		ball.rotationFromLinearVelocity = go.AddComponent<RotationFromLinearVelocity>();
		ball.rotationFromLinearVelocity.body = ball.ballRigidbody;
		ball.rotationFromLinearVelocity.radius = ball.ballCollider.radius;
		ball.golfer = golfer.GetComponent<Golfer>();
		CoursePieceReceivers(go, ball);
		Placeholders.Fill(ball);
		ball.hideRenderers = new Renderer[] { ball.ballRenderer, ball.ballShadowRenderer };
		return go;
	}

	/// <summary>The ball's receivers of the course pieces' messages, and the gem magnet's reach.</summary>
	private static void CoursePieceReceivers(GameObject go, Ball ball)
	{
		go.AddComponent<BallOnDeathTriggerEnter>().ball = ball;
		BallOnOutOfBounds outOfBounds = go.AddComponent<BallOnOutOfBounds>();
		outOfBounds.ball = ball;
		Placeholders.Fill(outOfBounds);
		go.AddComponent<BallOnBoostPad>().ball = ball;
		BallOnFakeGravityTrigger fakeGravity = go.AddComponent<BallOnFakeGravityTrigger>();
		fakeGravity.ball = ball;
		fakeGravity.groundLayers = LayerMask.GetMask("Ground");
		go.AddComponent<BallOnForceTrigger>().ball = ball;
		go.AddComponent<BallOnCameraFocusEnter>();
		go.AddComponent<BallOnTokenEnter>().ball = ball;
		ball.gemMagnetEffectPrefab = GameObject.CreatePrefab("GemMagnetEffect");
		ball.gemMagnetEffectPrefab.AddComponent<SphereCollider>().isTrigger = true;
		ball.gemMagnetEffectPrefab.AddComponent<BallOnTokenEnter>().pullTowards = true;
	}

	/// <summary>
	/// The HUD's achievement popup: its slide-on clip (a blank second long) and blank art and text
	/// meshes, each text mesh with its renderer as in Unity.
	/// </summary>
	private static void AchievementPopup(GameObject hud)
	{
		GameObject go = Child(hud, "AchievementPopup");
		go.AddComponent<AudioSource>();
		SlideOnOff slideOnOff = go.AddComponent<SlideOnOff>();
		slideOnOff.slideOn = new AnimationClip();
		slideOnOff.slideOn.name = "AchievementPopupOn";
		slideOnOff.slideOn.length = 1f;
		go.AddComponent<Animation>().AddClip(slideOnOff.slideOn, slideOnOff.slideOn.name);
		InGameAchievementNotificationUI popup = go.AddComponent<InGameAchievementNotificationUI>();
		popup.animationNode = go.animation;
		popup.slideOnOff = slideOnOff;
		popup.uiAchievementTitle = new TextMesh[] { Child(go, "Title").AddComponent<TextMesh>() };
		Placeholders.Fill(popup);
		foreach (TextMesh text in go.GetComponentsInChildren<TextMesh>(true))
		{
			text.gameObject.AddComponent<MeshRenderer>();
		}
	}

	private static GameObject Root(string name, params Type[] components)
	{
		GameObject go = GameObject.CreatePrefab(name);
		foreach (Type type in components)
		{
			go.AddComponent(type);
		}
		return go;
	}

	private static GameObject Child(GameObject parent, string name)
	{
		GameObject go = GameObject.CreatePrefab(name);
		go.transform.parent = parent.transform;
		return go;
	}
}

/// <summary>
/// Prefabs that ship with the main code as data (src/Data): each entry, listed by its component's
/// type, becomes a prefab of that name with the entry's values in its component's fields; a field
/// that holds a component names another entry of the field's type. The entry named by the scene
/// object's type gives that object's values.
/// </summary>
public static class Prefabs
{
	public static void Load(string resource, Component sceneObject)
	{
		Dictionary<string, object> data;
		using (StreamReader reader = new StreamReader(typeof(CourseData).Assembly.GetManifestResourceStream(resource)))
		{
			data = (Dictionary<string, object>)JsonReader.Deserialize(reader.ReadToEnd());
		}
		Dictionary<string, Component> prefabs = new Dictionary<string, Component>();
		foreach (KeyValuePair<string, object> typeEntries in data)
		{
			if (typeEntries.Key == sceneObject.GetType().Name)
			{
				continue;
			}
			foreach (Dictionary<string, object> entry in (object[])typeEntries.Value)
			{
				GameObject prefab = GameObject.CreatePrefab((string)entry["name"]);
				prefabs[typeEntries.Key + "/" + prefab.name] = prefab.AddComponent(typeof(CourseData).Assembly.GetType(typeEntries.Key));
			}
		}
		foreach (KeyValuePair<string, object> typeEntries in data)
		{
			if (typeEntries.Key == sceneObject.GetType().Name)
			{
				Fill(sceneObject, (Dictionary<string, object>)typeEntries.Value, prefabs);
				continue;
			}
			foreach (Dictionary<string, object> entry in (object[])typeEntries.Value)
			{
				Fill(prefabs[typeEntries.Key + "/" + entry["name"]], entry, prefabs);
			}
		}
	}

	private static void Fill(Component component, Dictionary<string, object> values, Dictionary<string, Component> prefabs)
	{
		foreach (KeyValuePair<string, object> value in values)
		{
			FieldInfo field = component.GetType().GetField(value.Key);
			if (field != null)
			{
				field.SetValue(component, Value(field.FieldType, value.Value, prefabs));
			}
		}
	}

	private static object Value(Type type, object value, Dictionary<string, Component> prefabs)
	{
		if (type.IsArray)
		{
			object[] items = (object[])value;
			Array array = Array.CreateInstance(type.GetElementType(), items.Length);
			for (int i = 0; i < items.Length; i++)
			{
				array.SetValue(Value(type.GetElementType(), items[i], prefabs), i);
			}
			return array;
		}
		if (typeof(Component).IsAssignableFrom(type))
		{
			return prefabs[type.Name + "/" + value];
		}
		if (type.IsEnum)
		{
			return Enum.Parse(type, (string)value);
		}
		return Convert.ChangeType(value, type);
	}
}

/// <summary>
/// Missing art is a blank placeholder: a component's unset art fields (prefabs, renderers,
/// materials, textures, sounds and clips) get blank ones. Game scripts are wired by hand.
/// </summary>
public static class Placeholders
{
	public static void Fill(Component component)
	{
		foreach (FieldInfo field in component.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
		{
			if (field.GetValue(component) as UnityEngine.Object != null)
			{
				continue;
			}
			object blank = Blank(field.FieldType, field.Name, component.gameObject);
			if (blank != null)
			{
				field.SetValue(component, blank);
			}
		}
	}

	private static object Blank(Type type, string name, GameObject owner)
	{
		if (type == typeof(GameObject))
		{
			return GameObject.CreatePrefab(name);
		}
		if (type == typeof(Material))
		{
			return new Material(Shader.Find("Diffuse"));
		}
		if (type == typeof(Texture) || type == typeof(Texture2D))
		{
			return new Texture2D(1, 1);
		}
		if (type == typeof(AudioClip))
		{
			return AudioClip.Create(name, 44100, 1, 44100, false);
		}
		if (type == typeof(AnimationClip))
		{
			AnimationClip clip = new AnimationClip();
			clip.name = name;
			return clip;
		}
		if (type == typeof(Renderer) || type == typeof(Transform) || type == typeof(Camera) || type == typeof(AudioSource) || type == typeof(TextMesh) || type == typeof(Animation))
		{
			GameObject child = GameObject.CreatePrefab(name);
			child.transform.parent = owner.transform;
			Component component = type == typeof(Transform) ? child.transform : child.AddComponent(type == typeof(Renderer) ? typeof(MeshRenderer) : type);
			Renderer renderer = component as Renderer;
			if (renderer != null)
			{
				renderer.sharedMaterial = new Material(Shader.Find("Diffuse"));
			}
			return component;
		}
		return null;
	}
}
