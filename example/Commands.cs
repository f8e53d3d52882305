using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

/// <summary>
/// The player's typed commands (README): each Run takes one line and returns what it prints.
/// </summary>
public class Commands
{
	public const float FrameTime = 1f / 30f;

	/// <summary>Set by the quit command, or when the game called Application.Quit.</summary>
	public bool quit;

	private int _fingers;

	public string Run(string pLine)
	{
		string line = pLine.Trim();
		if (line.Length == 0 || line.StartsWith("#"))
		{
			return string.Empty;
		}
		int space = line.IndexOf(' ');
		string command = space < 0 ? line : line.Substring(0, space);
		string arg = space < 0 ? string.Empty : line.Substring(space + 1).Trim();
		string output = string.Empty;
		switch (command)
		{
			case "wait":
				Frames((int)Math.Round(Number(arg, 0) * 30));
				break;
			case "tap":
				output = Tap(arg);
				break;
			case "tilt":
				string[] parts = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
				Host.acceleration = new Vector3(Number(parts, 0), Number(parts, 1), Number(parts, 2));
				break;
			case "fingers":
				_fingers = (int)Number(arg, 0);
				Host.touchCount = _fingers;
				Host.mouseButton = _fingers > 0;
				break;
			case "key":
				KeyCode key;
				if (!Enum.TryParse(arg, true, out key))
				{
					return "no key " + arg + "\n";
				}
				Host.PressKey(key);
				Frames(1);
				break;
			case "type":
				if (Host.keyboard == null || Host.keyboard.done)
				{
					return "no keyboard shown\n";
				}
				Host.keyboard.text = arg;
				Host.keyboard.done = true;
				Frames(1);
				break;
			case "away":
				Host.Pause(true);
				Frames(1);
				Host.Pause(false);
				break;
			case "look":
				output = Look();
				break;
			case "quit":
				quit = true;
				break;
			default:
				return "unknown command " + command + "\n";
		}
		quit |= Host.quitRequested;
		return output;
	}

	/// <summary>Runs pCount frames, stopping early when the game quits.</summary>
	public static void Frames(int pCount)
	{
		for (int i = 0; i < pCount && !Host.quitRequested; i++)
		{
			Host.Step(FrameTime);
		}
	}

	private static float Number(string pText, float pDefault)
	{
		float value;
		return float.TryParse(pText, NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : pDefault;
	}

	private static float Number(string[] pParts, int pIndex)
	{
		return pIndex < pParts.Length ? Number(pParts[pIndex], 0) : 0;
	}

	/// <summary>A finger touches the shown object (or the middle of the screen) and lifts.</summary>
	private string Tap(string pName)
	{
		GameObject target = null;
		Vector3 point = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
		if (pName.Length > 0)
		{
			target = Find(pName);
			if (target == null)
			{
				return "no " + pName + " shown\n";
			}
			point = Camera.main.WorldToScreenPoint(target.transform.position);
			point.z = 0;
		}
		Host.mousePosition = point;
		Host.mouseButton = true;
		Host.touchCount = _fingers + 1;
		Frames(1);
		Host.mouseButton = _fingers > 0;
		Host.touchCount = _fingers;
		Frames(1);
		// After the frame that saw the finger lift, so a screen closed by the tap doesn't also take
		// the lift as its own (the HUD would pause again on a tap of RESUME GAME).
		if (target != null && target.active)
		{
			Host.Tap(target);
		}
		return string.Empty;
	}

	/// <summary>
	/// The shown object whose text is pName, else whose name is pName; a button (an enabled one first)
	/// wins over a plain text.
	/// </summary>
	private static GameObject Find(string pName)
	{
		List<GameObject> found = Shown().Where(g => Text(g) == pName).ToList();
		if (found.Count == 0)
		{
			found = Shown().Where(g => g.name == pName).ToList();
		}
		return found.OrderBy(g => Rank(g)).ThenBy(g => Order(g), ScreenOrder).FirstOrDefault();
	}

	private static int Rank(GameObject pObject)
	{
		SimpleButton button = pObject.GetComponent<SimpleButton>();
		return button == null ? 2 : (button.enabled ? 0 : 1);
	}

	/// <summary>
	/// The scene's name, then every text on screen: the nearest layer first (a screen shown over
	/// another), each top to bottom, left to right.
	/// </summary>
	public static string Look()
	{
		StringBuilder output = new StringBuilder("scene " + Host.loadedScene + "\n");
		IEnumerable<GameObject> texts = Shown().Where(g => !string.IsNullOrEmpty(Text(g)) && g.renderer != null && g.renderer.enabled);
		foreach (GameObject text in texts.OrderBy(g => Order(g), ScreenOrder).ThenBy(g => Text(g), StringComparer.Ordinal))
		{
			foreach (string line in Text(text).Split('\n'))
			{
				output.Append("  " + line + "\n");
			}
		}
		return output.ToString();
	}

	private static string Text(GameObject pObject)
	{
		tk2dTextMesh mesh = pObject.GetComponent<tk2dTextMesh>();
		return mesh == null ? null : mesh.text;
	}

	/// <summary>Active objects that the main camera's view holds.</summary>
	private static IEnumerable<GameObject> Shown()
	{
		Camera camera = Camera.main;
		if (camera == null)
		{
			return Enumerable.Empty<GameObject>();
		}
		return Host.SceneObjects.Where(g => g.active && InView(camera, g.transform.position)).ToList();
	}

	private static bool InView(Camera pCamera, Vector3 pPosition)
	{
		Vector3 point = pCamera.WorldToScreenPoint(pPosition);
		return point.x >= 0 && point.x <= Screen.width && point.y >= 0 && point.y <= Screen.height
			&& point.z >= pCamera.near && point.z <= pCamera.far;
	}

	/// <summary>Nearest first, then top to bottom, then left to right.</summary>
	private static readonly IComparer<Vector3> ScreenOrder = Comparer<Vector3>.Create(delegate(Vector3 pA, Vector3 pB)
	{
		return pA.z != pB.z ? pA.z.CompareTo(pB.z) : pA.y != pB.y ? pB.y.CompareTo(pA.y) : pA.x.CompareTo(pB.x);
	});

	/// <summary>The screen point in whole pixels, its depth in whole units.</summary>
	private static Vector3 Order(GameObject pObject)
	{
		Vector3 point = Camera.main.WorldToScreenPoint(pObject.transform.position);
		return new Vector3(Mathf.Round(point.x), Mathf.Round(point.y), Mathf.Round(point.z));
	}
}
