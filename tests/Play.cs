using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test plays a fresh scene from the start's builder, with its own prefs file and a fixed
/// seed, through the start's commands.
/// </summary>
static class Play
{
	public static GameManager gm;
	static CommandPlayer player;

	public static GameManager Fresh(bool android = false, bool debug = false, string prefs = null)
	{
		EngineLoop.Reset();
		Billing.Store.Clear();
		UnityEngine.Random.InitState(7);
		Global.gMusicVol = 1;
		Global.gSoundVol = 1;
		PlayerPrefs.path = prefs ?? Path.GetTempFileName();
		Application.platform = android ? RuntimePlatform.Android : RuntimePlatform.LinuxPlayer;
		gm = SceneBuilder.Build(debug);
		EngineLoop.Load();
		EngineLoop.Step();
		player = new CommandPlayer(gm, android);
		return gm;
	}

	/// <summary>
	/// A round with the tutorial already seen.
	/// </summary>
	public static GameManager Round()
	{
		Fresh();
		PlayerPrefs.SetInt("tutorial", 1);
		Do("click GameManager btnStartClick");
		return gm;
	}

	public static void Do(params string[] commands)
	{
		foreach (string command in commands) Assert.Null(player.Execute(command));
		Assert.Empty(EngineLoop.errors);
	}

	public static CPlayer Human { get { return gm.m_Players[0]; } }

	public static string Screen()
	{
		return player.Screen();
	}

	public static GPos Head(CPlayer p = null)
	{
		return Field<GPos>(p ?? Human, "startHeadPos");
	}

	public static T Field<T>(object o, string name)
	{
		return (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(o);
	}

	/// <summary>
	/// What the game printed while the action ran.
	/// </summary>
	public static string Output(Action action)
	{
		TextWriter old = Console.Out;
		StringWriter sw = new StringWriter();
		Console.SetOut(sw);
		try { action(); } finally { Console.SetOut(old); }
		return sw.ToString();
	}
}
