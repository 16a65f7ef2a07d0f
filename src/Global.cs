/*
 * Static settings shared by all code: sound and music volumes, and gLeftControl.
 */
using System;
using Object=UnityEngine.Object;

public class Global
{
	public static float gSoundVol = 1.0f;
	public static float gMusicVol = 1.0f;
	public static bool gLeftControl = true;
}
