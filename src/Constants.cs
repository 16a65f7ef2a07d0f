/// <summary>
/// Fixed tuning values of the game: animation, skins, spawn, AI, touch and boost.
/// </summary>
public class Constants
{
	// frames of the head animation; headFArr and frontFArr hold one more, so at most 8
	public static int headAnimCnt = 8;
	// seconds per head frame
	public static float headAnimSpeed = 0.1f;
	// seconds per frame of the head-die and tail-die animations
	public static float headDieAnimSpeed = 0.1f;
	// skins, paged six at a time
	public static int skinCount = 8;
	// names for the computer rivals, at least one per rival
	public static string[] defaultNames = new string[] { "Alex", "Bella", "Chris", "Dana", "Eddie", "Fiona", "Gary", "Holly", "Ivan", "Julia" };
	// side of the square base a player spawns on
	public static int initBaszeSize = 5;
	// chase radius in cells per AI level
	public static int chaseDepthUnit = 5;
	// pixels a finger must move before a swipe turns
	public static float touchSensorDist = 30f;
	// seconds between swipe checks
	public static float touchSensorTime = 0.05f;
	// seconds of boost paid by one block of base
	public static float stepDecScoreForSpeed = 0.5f;
	// width of the base strip that boost takes
	public static int speedBlockCnt = 2;
}
