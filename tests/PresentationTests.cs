using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// Music and sound settings, the camera's zoom and focus with the HUD's zoom icon, achievements
/// and the tutorial's steps.
/// </summary>
public class PresentationTests
{
	static string Settings(bool music, bool sound)
	{
		return "{'Message':1024,'Config':{'MusicOn':" + music.ToString().ToLower() + ",'SoundOn':" + sound.ToString().ToLower() + "}}";
	}

	static MusicController Music()
	{
		return (MusicController)Object.FindObjectOfType(typeof(MusicController));
	}

	[Fact]
	public void MusicFadesOutIntoANewTrackAndCutsStraightToAnother()
	{
		Game.Reset();
		Game.FromHost(Settings(true, true));
		AudioSource source = Music().musicSource;
		Assert.True(source.isPlaying);

		AudioClip theme = AudioClip.Create("theme", 441000, 1, 44100, false);
		Music().FadeInNewTrack(theme, true);
		Engine.RunSeconds(1f);
		Assert.NotSame(theme, source.clip);
		Assert.InRange(source.volume, 0.7f, 0.9f);
		Engine.RunSeconds(4.1f);
		Assert.Same(theme, source.clip);
		Assert.True(source.isPlaying && source.loop);
		Assert.Equal(1f, source.volume);

		AudioClip jingle = AudioClip.Create("jingle", 44100, 1, 44100, false);
		Music().CutToNewTrack(jingle, false);
		Assert.Same(jingle, source.clip);
		Assert.True(source.isPlaying && !source.loop);
	}

	[Fact]
	public void SettingsMuteMusicAndSoundAndAnAdStopsAllSounds()
	{
		Game.Reset();
		Game.FromHost(Settings(false, true));
		Assert.False(Music().musicSource.isPlaying);
		Assert.Equal(1f, AudioListener.volume);

		Game.FromHost(Settings(true, false));
		Assert.True(Music().musicSource.isPlaying);
		Assert.Equal(0f, AudioListener.volume);

		Game.FromHost(Settings(true, true));
		Game.FromHost("{'Message':1012}");
		Assert.False(Music().musicSource.isPlaying);
		Assert.Equal(0f, AudioListener.volume);
		Game.FromHost("{'Message':1013}");
		Assert.True(Music().musicSource.isPlaying);
		Assert.Equal(1f, AudioListener.volume);
	}

	/// <summary>The hole's camera rig around the start scene's camera, and the HUD's zoom icon.</summary>
	static ZoomStateDisplay HoleCamera(CameraControlParameters parameters)
	{
		GameObject handParent = GameObject.CreatePrefab("HelpHandParent");
		handParent.tag = Constants.Tags.CameraHelpHandParent;
		GameObject rig = GameObject.CreatePrefab("CameraZoom");
		CameraZoomControl zoom = rig.AddComponent<CameraZoomControl>();
		zoom.parameters = parameters;
		zoom.cameraPositionNode = parameters.transform;
		zoom.helpHandTransform = GameObject.CreatePrefab("HelpHand").transform;
		zoom.helpHandTransform.parent = rig.transform;
		zoom.zoomOutHelp = rig.AddComponent<HelpTapMe>();
		zoom.zoomInHelp = rig.AddComponent<HelpTapMe>();
		GameObject icon = GameObject.CreatePrefab("ZoomIcon");
		ZoomStateDisplay display = icon.AddComponent<ZoomStateDisplay>();
		display.zoomPlus = new GameObject("Plus", typeof(MeshRenderer)).renderer;
		display.zoomMinus = new GameObject("Minus", typeof(MeshRenderer)).renderer;
		parameters.ZoomLevel = parameters.ZoomLevelTarget = 0.5f;
		Engine.AddScene(handParent, rig, icon);
		Game.Frames(1);
		// Zoomed in the camera node is straight behind the ball, zoomed out close beside it, so
		// framing the ball takes a wider view zoomed out.
		parameters.targetPosition = parameters.focusPositionBuffered + new Vector3(0f, 0f, -20f);
		parameters.zoomedOutFocus = parameters.focusPositionBuffered + new Vector3(0f, -2f, -3f);
		return display;
	}

	[Fact]
	public void ScrollZoomsTheCameraWhileZoomedInAndTheIconOffersTheOtherZoom()
	{
		Game.Reset();
		CameraControlParameters parameters = Camera.main.GetComponent<CameraControlParameters>();
		float sizePerFov = parameters.gameCamera.orthographicSize / parameters.gameCamera.fieldOfView;
		ZoomStateDisplay display = HoleCamera(parameters);
		CameraControlParameters.SetZoomState(CameraControlParameters.ZoomState.ZoomedIn);
		Assert.True(display.zoomMinus.enabled && !display.zoomPlus.enabled);
		Game.Frames(2);
		float fov = parameters.gameCamera.fieldOfView;

		Input.SetAxis("Scroll", 0.05f);
		Game.Frames(1);
		Input.SetAxis("Scroll", 0f);
		Game.Frames(1);
		Assert.InRange(parameters.ZoomLevel, 0f, 0.45f);
		Assert.Equal(parameters.ZoomLevel, parameters.ZoomLevelTarget);
		Assert.True(parameters.gameCamera.fieldOfView < fov);
		Assert.Equal(sizePerFov, parameters.gameCamera.orthographicSize / parameters.gameCamera.fieldOfView, 4);

		// Zoomed out, the level holds its target and scrolling does nothing.
		CameraControlParameters.SetZoomState(CameraControlParameters.ZoomState.ZoomedOut);
		Assert.True(display.zoomPlus.enabled && !display.zoomMinus.enabled);
		parameters.ZoomLevelTarget = 1f;
		Input.SetAxis("Scroll", 0.05f);
		Game.Frames(2);
		Input.SetAxis("Scroll", 0f);
		Assert.Equal(1f, parameters.ZoomLevel);
		CameraControlParameters.SetZoomState(CameraControlParameters.ZoomState.ZoomedIn);
	}

	[Fact]
	public void StarCounterShowsTheStarsInTheHostsInventory()
	{
		Game.Reset();
		GameObject hud = GameObject.CreatePrefab("StarCounter");
		StarCounterDisplay stars = hud.AddComponent<StarCounterDisplay>();
		stars.starDisplayText = new GameObject("Stars", typeof(TextMesh)).GetComponent<TextMesh>();
		stars.stretchyBackground = hud.AddComponent<StretchyBackground>();
		Engine.AddScene(hud);
		Game.FromHost("{'Message':1002,'Config':{'Inventory':{'LineItems':[{'CommodityId':9,'CommodityName':'Star','CommodityMappedValue':0,'CommodityKey':'Stars','Quantity':16}]}}}");
		Assert.Equal("16", stars.starDisplayText.text);
	}
}
