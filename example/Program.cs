// The start: dotnet run --project example [SCENE]. Standard input drives it, one line a step
// (see README): wait, key, OBJECT MESSAGE [ARG], set OBJECT VALUE, drag, show [OBJECT], quit.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Program
{
	/// <summary>
	/// Builds the scene, then runs one Step per input line until input ends or Engine.quit is set;
	/// PlayerPrefs.Save runs after the loop on either exit.
	/// </summary>
	public static void Main(string[] args)
	{
		WebServer.Start();
		// Two rooms that other players made in the cloud.
		PhotonNetwork.AddRoom("Server 120", 8, 3, new ExitGames.Client.Photon.Hashtable { ["MapName"] = "Harbor", ["GameMode"] = "DM", ["RoundDuration"] = 300 });
		PhotonNetwork.AddRoom("Server 455", 4, 4, new ExitGames.Client.Photon.Hashtable { ["MapName"] = "Depot", ["GameMode"] = "TDM", ["RoundDuration"] = 600 });
		// The first argument names the starting scene, or Menu when there is none; the two rooms
		// are added before it loads.
		Scenes.Start(args.Length > 0 ? args[0] : "Menu");
		// One frame runs before any input is read, so the first command meets a scene that has
		// already had a frame.
		Engine.Frame();
		string line;
		while (!Engine.quit && (line = Console.ReadLine()) != null)
		{
			// Blank lines and lines whose first character is # are skipped; the rest reach Step
			// trimmed.
			if (line.Trim().Length > 0 && !line.StartsWith("#")) Step(line.Trim());
		}
		PlayerPrefs.Save();
	}

	/// <summary>Splits off the first word, or a "quoted name".</summary>
	static string Next(ref string rest)
	{
		rest = rest.TrimStart();
		// Example: with rest = "Play Button" 3, end is the closing quote at index 12, word becomes
		// Play Button and rest becomes 3; with no space or closing quote, the whole rest is the
		// word and rest ends empty.
		int end = rest.StartsWith("\"") ? rest.IndexOf('"', 1) : rest.IndexOf(' ');
		string word = end < 0 ? rest : rest.Substring(rest.StartsWith("\"") ? 1 : 0, end - (rest.StartsWith("\"") ? 1 : 0));
		rest = end < 0 ? string.Empty : rest.Substring(end + 1).TrimStart();
		return word.Trim('"');
	}

	/// <summary>
	/// Uses the invariant culture, so 0.5 reads the same under any locale; text that is not a
	/// number throws.
	/// </summary>
	static float Number(string text) { return float.Parse(text, CultureInfo.InvariantCulture); }

	/// <summary>
	/// Five words are commands of their own and any other first word names an object, except set,
	/// whose object is the second word; an object called wait, quit, show, key or drag therefore
	/// cannot be the first word.
	/// </summary>
	public static void Step(string line)
	{
		string rest = line;
		string command = Next(ref rest);
		switch (command)
		{
			case "wait": Engine.Wait(Number(rest)); return;
			case "quit": Engine.quit = true; return;
			case "show":
				if (rest.Length > 0) { Show(rest.Trim('"')); return; }
				foreach (UILabel label in UnityEngine.Object.FindObjectsOfType<UILabel>()) Console.WriteLine("  [" + label.name + "] " + label.text);
				return;
			case "key": Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), rest)); Engine.Frame(); return;
			case "drag":
				// Needs at least four numbers: fewer throw at the index, and extra ones are
				// ignored.
				float[] v = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(Number).ToArray();
				Input.Drag(v[0], v[1], v[2], v[3]);
				Engine.Wait(8 * Engine.FrameTime);
				return;
		}
		string name = command == "set" ? Next(ref rest) : command;
		GameObject target = GameObject.Find(name);
		if (target == null) { Console.WriteLine("No active object named " + name); return; }
		if (command == "set") Set(target, rest.Trim('"'));
		else
		{
			string message = Next(ref rest);
			// Everything after the message, with outer quotes removed, goes as one string
			// argument.
			if (rest.Length > 0) target.SendMessage(message, rest.Trim('"'));
			else target.SendMessage(message);
		}
		Engine.Frame();
	}

	/// <summary>Each object of that name, active or not, as the screen would show it.</summary>
	static void Show(string name)
	{
		GameObject[] found = Engine.SceneObjects().Where(g => g.name == name).ToArray();
		if (found.Length == 0) Console.WriteLine("No object named " + name);
		foreach (GameObject g in found)
		{
			Console.WriteLine("  " + name + ": " + (g.activeInHierarchy ? "active" : "inactive") + ", position " + g.transform.position + ", rotation " + g.transform.rotation.eulerAngles);
			string state = string.Empty;
			if (g.GetComponent<UISlider>() is UISlider slider) state += " slider value " + slider.value.ToString("F2");
			if (g.GetComponent<UISprite>() is UISprite sprite) state += " fill amount " + sprite.fillAmount.ToString("F2");
			if (g.GetComponent<Renderer>() is Renderer renderer && renderer.material != null)
			{
				Vector2 offset = renderer.material.GetTextureOffset("_MainTex");
				string texture = renderer.material.mainTexture != null ? renderer.material.mainTexture.name : "none";
				state += " texture " + texture + ", offset " + offset.x.ToString("F3") + ", " + offset.y.ToString("F3");
			}
			if (state.Length > 0) Console.WriteLine("   " + state);
		}
	}

	/// <summary>Typing into a label, moving a slider, or swiping a carousel to a child.</summary>
	static void Set(GameObject target, string value)
	{
		// Tried in order slider, carousel, label: a carousel value must exactly name a direct
		// child or First throws, and an object with none of the three fails at the label line.
		if (target.GetComponent<UISlider>() is UISlider slider) slider.value = Number(value);
		else if (target.GetComponent<UICenterOnChild>() is UICenterOnChild carousel)
			carousel.centeredObject = target.transform.Cast<Transform>().First(t => t.name == value).gameObject;
		else target.GetComponent<UILabel>().text = value;
	}
}
