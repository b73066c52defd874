/*
 * Holds game-wide tuning values as public static fields that other scripts read directly: audio
 * volumes, timings in seconds, pool and object counts, and the 1080x1920 reference screen size.
 * None of the fields are readonly, so any script can change them at runtime.
 */
using UnityEngine;
using System.Xml.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine.UI;

public class AppConfigurationScript {

	//Database are version: this value must be increased after every change in database scripts.
	public static int DBVersion = 1;
	public static float MUSIC_VOLUME_REGULAR = 0.3f;
	public static float MUSIC_VOLUME_DURING_GAME = 0.7f;
	public static float TIME_TO_GET_INTO_SETTINGS = 2f;
	public static int NUMBER_STAR_PARTICLE_SYSTEM_OBJECT_POOL = 8;
	public static float EXTRA_TIME_FOR_CLOCK_ITEM = 1.5f;
	public static float TIME_LEFT_FOR_CLOCK_ITEM = 3f;
	public static float TIME_LEFT_FOR_CLOCK_COUNTER = 12f;
	public static float TimeToStartTick = 3f;
	public static float EXTRA_TIME_EFFECT_TIME = 1f;
	public static float EXTRA_POINTS_EFFECT_TIME = 1f;
	public static string LocalStorageFileName = "stakadam17";
	public static string DefaultLanguage = "English";

	//Current game version
	public static string GAME_VER = "1";
	public static int EXTRA_POINTS_FOR_STAR_COLLECT = 15;
	/// <summary>
	/// Multiplied by the bar's pixels-per-second drain rate on each chef hit, so a hit refills
	/// about 0.19 seconds of bar time.
	/// </summary>
	public static float BAR_EXTRA_TIME_PARAM = 0.19f;
	public static string SCREEN_SIZE_MAX = "1080x1920";

	public static float CHEF_KNOCKOUT_FRAME_TIME = 0.1f;
	public static float SCREEN_HEIGHT = 1920f;
	public static float SCREEN_WIDTH = 1080f;

	public static float CAKE_PUSH_FORCE = 4000f;
	public static int NUM_OF_CAKES_OBJECTS = 15;
	public static int NUM_OF_CAKES = 4;
	public static int NUM_OF_TOOLS = 2;

	public static int NUM_OF_CHEFS = 3;

	public static int EXTRA_STAR_ITEM_RANDOM = 30;
	/// <summary>
	/// Fraction of the cake height left out of its collider: with 0.2 the collider covers only the
	/// lower 80 percent.
	/// </summary>
	public static float AREA_SIZE_TO_DUPLICATE_IN_CAKE = 0.2f;
	public static float CHEF_MAKE_HIT_DELAY = 0.1f;

	public static int FIRST_NUM_OF_CAKES_WITHOUT_ITEMS = 3;
}
