using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Plays the loaded scene from typed commands, as a player's hands would: button clicks, typing,
/// keys, mouse drags, finger swipes and holds, and the debug panel's scrollbars.
/// </summary>
public class CommandPlayer
{
	readonly GameManager gm;
	readonly bool android;

	public CommandPlayer(GameManager gm, bool android)
	{
		this.gm = gm;
		this.android = android;
	}

	/// <summary>
	/// Runs one command line; returns an error text, or null when it ran.
	/// </summary>
	public string Execute(string line)
	{
		string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) return null;
		try
		{
			switch (w[0])
			{
				case "click": return Click(w[1], w[2]);
				case "type": gm.inputPlayerName.text = line.Trim().Substring(4).Trim(); return null;
				case "key":
					KeyCode key = Enum.Parse<KeyCode>(w[1]);
					Input.heldKeys.Add(key);
					EngineLoop.Run(Num(w[2]));
					Input.heldKeys.Remove(key);
					return null;
				case "drag": Drag(Num(w[1]), Num(w[2]), Num(w[3]), Num(w[4])); return null;
				case "hold":
					if (!android) return "hold needs --android";
					Finger(Num(w[1]), Num(w[2]), Num(w[1]), Num(w[2]), Num(w[3]));
					return null;
				case "scroll":
					DebugManager.instance.transform.GetChild(int.Parse(w[1])).GetComponent<Scrollbar>().value = Num(w[2]);
					return Click("DebugManager", w[1] == "1" ? "OnScroll1Changed" : "OnScroll2Changed");
				case "wait": EngineLoop.Run(Num(w[1])); return null;
			}
			return "unknown command: " + w[0];
		}
		catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException)
		{
			return "bad command: " + line.Trim();
		}
	}

	/// <summary>
	/// Calls a public handler of the n-th component of a type, as its button does.
	/// </summary>
	string Click(string target, string method)
	{
		string[] parts = target.Split('#');
		int n = parts.Length > 1 ? int.Parse(parts[1]) : 0;
		List<Component> found = EngineLoop.FindComponents(parts[0]);
		if (n >= found.Count) return "no " + target + " in the scene";
		MethodInfo handler = found[n].GetType().GetMethod(method, BindingFlags.Public | BindingFlags.Instance, null, Type.EmptyTypes, null);
		if (handler == null) return parts[0] + " has no handler " + method;
		try
		{
			handler.Invoke(found[n], null);
		}
		catch (TargetInvocationException e)
		{
			Console.Error.WriteLine(e.InnerException);
		}
		return null;
	}

	/// <summary>
	/// On the desktop a mouse press, move and release; on a phone a one-finger swipe.
	/// </summary>
	void Drag(float x0, float y0, float x1, float y1)
	{
		if (android)
		{
			Finger(x0, y0, x1, y1, 0);
			return;
		}
		Input.mousePosition = new Vector3(x0, y0, 0);
		Input.buttonDown = true;
		EngineLoop.Step();
		Input.mousePosition = new Vector3(x1, y1, 0);
		Input.buttonUp = true;
		EngineLoop.Step();
	}

	/// <summary>
	/// A finger goes down, moves over five steps, stays long enough for the swipe check (and
	/// for the given seconds), then lifts.
	/// </summary>
	void Finger(float x0, float y0, float x1, float y1, float seconds)
	{
		Touch touch = new Touch { fingerId = 0, phase = TouchPhase.Began, position = new Vector2(x0, y0) };
		Input.touches.Add(touch);
		EngineLoop.Step();
		for (int i = 1; i <= 5; i++)
		{
			touch.phase = TouchPhase.Moved;
			touch.position = new Vector2(x0 + (x1 - x0) * i / 5, y0 + (y1 - y0) * i / 5);
			Input.touches[0] = touch;
			EngineLoop.Step();
		}
		touch.phase = TouchPhase.Stationary;
		Input.touches[0] = touch;
		EngineLoop.Run(Constants.touchSensorTime * 2 + seconds);
		touch.phase = TouchPhase.Ended;
		Input.touches[0] = touch;
		EngineLoop.Step();
		Input.touches.Clear();
		EngineLoop.Step();
	}

	static float Num(string s)
	{
		return float.Parse(s, CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// What the screen shows: the active windows with their texts, sprites, input and slider
	/// values, the field while a game runs, and the camera.
	/// </summary>
	public string Screen()
	{
		StringBuilder sb = new StringBuilder();
		GameObject[] windows = { gm.uiMainMenu, gm.uiGame, gm.uiGameOver, gm.uiSetting, gm.uiTutorial, gm.uiSkin, DebugManager.instance.gameObject };
		foreach (GameObject window in windows)
		{
			// The debug panel stays active and shows or hides its children.
			if (!window.activeInHierarchy || window == DebugManager.instance.gameObject && !window.transform.GetChild(0).gameObject.activeSelf) continue;
			sb.AppendLine("[" + window.name + "]");
			Describe(window.transform, sb);
		}
		if (gm.uiGame.activeInHierarchy)
		{
			sb.AppendLine("[field]");
			foreach (CPlayer p in gm.m_Players) sb.AppendLine("  " + Field(p));
		}
		Camera cam = Camera.main;
		sb.AppendLine("camera " + cam.transform.position + " size " + cam.orthographicSize.ToString("F2", CultureInfo.InvariantCulture));
		return sb.ToString();
	}

	static void Describe(Transform t, StringBuilder sb)
	{
		for (int i = 0; i < t.childCount; i++)
		{
			GameObject go = t.GetChild(i).gameObject;
			if (!go.activeSelf) continue;
			string shown = null;
			if (go.GetComponent<Text>() is Text text) shown = "\"" + text.text.Replace("\n", " | ") + "\"";
			else if (go.GetComponent<InputField>() is InputField input) shown = "[" + input.text + "]";
			else if (go.GetComponent<Slider>() is Slider slider) shown = slider.value.ToString("F1", CultureInfo.InvariantCulture);
			else if (go.GetComponent<Scrollbar>() is Scrollbar bar) shown = bar.value.ToString("F2", CultureInfo.InvariantCulture);
			else if (go.GetComponent<Image>() is Image img && img.color.a > 0)
			{
				shown = img.sprite == null ? "-" : img.sprite.name;
				if (img.rectTransform.sizeDelta.x > 0) shown += " width " + img.rectTransform.sizeDelta.x.ToString("F1", CultureInfo.InvariantCulture);
			}
			if (shown != null) sb.AppendLine("  " + go.name + ": " + shown);
			Describe(go.transform, sb);
		}
	}

	/// <summary>
	/// One player on the field: the name over its head, where the head is, its head and shadow
	/// sprites, its trail pieces, and the death animation where one shows.
	/// </summary>
	static string Field(CPlayer p)
	{
		Vector2 head = p.cHead.transform.position;
		string line = p.name + " \"" + p.txtName.text + "\" at " + head;
		if (!p.cHead.gameObject.activeInHierarchy) line += " head hidden";
		else
		{
			SpriteRenderer sr = p.cHead.transform.GetChild(0).GetComponent<SpriteRenderer>();
			line += Shown(" head ", sr) + (sr.flipX ? " flipX" : "") + (sr.flipY ? " flipY" : "");
			line += Shown(" shadow ", p.cHeadShadow.transform.GetChild(0).GetComponent<SpriteRenderer>());
		}
		int pieces = 0;
		for (int i = 0; i < p.transform.childCount; i++)
		{
			Transform t = p.transform.GetChild(i);
			if (t.GetComponent<CRoad>() != null && !t.position.Equals(GameData.delpt)) pieces++;
		}
		line += " trail " + pieces;
		foreach (Transform die in new[] { p.cHeadDie.transform, p.cTailDie.transform })
		{
			if (!die.position.Equals(GameData.delpt)) line += Shown(" " + die.name + " ", die.GetChild(0).GetComponent<SpriteRenderer>(), (Vector2)die.position);
		}
		return line;
	}

	/// <summary>
	/// The label and the sprite's name (and where it is, when given); nothing when there is no
	/// sprite or it is drawn fully clear.
	/// </summary>
	static string Shown(string label, SpriteRenderer sr, Vector2? at = null)
	{
		if (sr.sprite == null || sr.color.a <= 0) return string.Empty;
		return label + sr.sprite.name + (at == null ? "" : " at " + at.Value);
	}
}
