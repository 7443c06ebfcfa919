/*
 * String key constants for display, frame-rate, sound, player, popup and game-count settings.
 */
using UnityEngine;

public class PlayerPrefsKeys
{
	/// <summary>
	/// The ANDROID_ prefix is only in the constant names; the stored key is just "HALF_RES" and so
	/// on for the others in this group.
	/// </summary>
	public const string ANDROID_HALF_RES = "HALF_RES";
	public const string ANDROID_NATIVE_RES_WIDTH = "NATIVE_RES_WIDTH";
	public const string ANDROID_NATIVE_RES_HEIGHT = "NATIVE_RES_HEIGHT";
	public const string ANDROID_FRAME_RATE_PROMPTED = "FRAME_RATE_PROMPTED";
	
	public const string MUTE_MUSIC = "MuteMusic";
	public const string MUTE_ALL_SOUND = "MuteAllSound";
	public const string VOLUME = "Volume";
	public const string LAST_GAME_CENTER_PLAYER_IDENTIFIER = "loggedInPlayer";
	public const string POPUP_SHOWN_COUNT = "PSC_";
	public const string LIMITED_POPUPS_SEEN = "LIMITED_POPUPS_SEEN";
	
	public const string GAMES_STARTED = "GAMES_STARTED";
}
