// The start: a console host that does the engine's and the player's part. It builds the scenes, runs
// frames and takes typed commands, one a line, then prints one status line after each.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using MadLevelManager;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Program
{
	public static void Main()
	{
		Scenes.Register();
		EngineLoop.Load("Menu");
		EngineLoop.Frame();
		Console.WriteLine(Status());
		string line;
		while (!EngineLoop.HasQuit && (line = Console.ReadLine()) != null)
		{
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0)
				continue;
			try
			{
				Command(words);
			}
			catch (Exception e)
			{
				Console.WriteLine("Error: " + (e.InnerException ?? e).Message);
			}
			EngineLoop.Frame();
			Console.WriteLine(Status());
		}
	}

	static void Command(string[] words)
	{
		switch (words[0])
		{
			case "wait": EngineLoop.Run(Number(words[1])); break;
			case "level": Level(words[1]); break;
			case "touch": Trigger(words[1], words[2], "OnTriggerEnter"); break;
			case "leave": Trigger(words[1], words[2], "OnTriggerExit"); break;
			case "mouse": Input.SetAxis("Mouse X", Number(words[1])); Input.SetAxis("Mouse Y", Number(words[2])); break;
			default: Click(words[0]); break;
		}
	}

	static float Number(string word) { return float.Parse(word, CultureInfo.InvariantCulture); }

	// The level select's part: it names the level, then loads the level scene.
	public static void Level(string argument)
	{
		MadLevel.arguments = argument;
		MadLevel.currentLevelName = "Level " + argument.Substring(1);
		EngineLoop.Load("Level");
	}

	// The physics' part: each object gets the message with the other's collider.
	public static void Trigger(string a, string b, string message)
	{
		GameObject first = Find(a), second = Find(b);
		first.SendMessage(message, second.GetComponent<Collider>());
		second.SendMessage(message, first.GetComponent<Collider>());
	}

	public static GameObject Find(string name)
	{
		return EngineLoop.Objects.FirstOrDefault(g => g.name == name) ?? throw new ArgumentException("No object " + name);
	}

	// A button's click: the public method of that name on a script of the scene.
	static void Click(string name)
	{
		foreach (MonoBehaviour script in EngineLoop.Objects.Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<MonoBehaviour>()).ToList())
		{
			MethodInfo method = script.GetType().GetMethod(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly, Type.EmptyTypes);
			if (method != null)
			{
				method.Invoke(script, null);
				return;
			}
		}
		Console.WriteLine("Unknown: " + name);
	}

	// What shows is what is active and enabled under enabled canvases.
	static bool Shows(GameObject g)
	{
		for (Transform t = g.transform; t != null; t = t.parent)
			if (t.GetComponent<Canvas>() is Canvas canvas && !canvas.enabled)
				return false;
		return g.activeInHierarchy;
	}

	static string Status()
	{
		string[] shown = EngineLoop.Objects.Where(Shows).Where(g => g.GetComponents<Behaviour>().Any(b => b.enabled && (b is Image || b is Canvas))
			|| g.name == "Joystick" || g.name == "Story" || g.name == "Parking").Select(g => g.name).ToArray();
		string status = EngineLoop.Scene + " | timeScale " + Time.timeScale + " | shows " + string.Join(" ", shown);
		GameManager gm = Object.FindObjectOfType(typeof(GameManager)) as GameManager;
		if (gm == null)
			return status;
		if (Shows(gm.info.gameObject))
			status += " | info: " + gm.LevelInfo.GetComponent<Text>().text;
		Transform target = gm.Camera.GetComponent<VehicleCamera>().target;
		return status + " | camera on " + (target ? target.gameObject.name : "nothing") + " | timeleft " + gm.timeleft.ToString("0.0", CultureInfo.InvariantCulture)
			+ " | health " + gm.healthbar.fillAmount.ToString("0.00", CultureInfo.InvariantCulture);
	}
}
