using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts scenes through the host, as the start command does, and drives them.</summary>
public static class Play
{
	public static readonly StringWriter log = new StringWriter();

	static Play()
	{
		WebServer.Start();
		PlayerPrefs.path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "prefs-tests-" + System.Environment.ProcessId + ".json");
	}

	/// <summary>A new launch on the named scene; the saved prefs stay unless fresh.</summary>
	public static void Start(string scene, bool fresh = false)
	{
		Engine.Reset();
		UnityEngine.Random.seed = 1;
		Engine.log = log;
		log.GetStringBuilder().Clear();
		PlayerPrefs.Reload();
		if (fresh) PlayerPrefs.DeleteAll();
		Scenes.Start(scene);
		Engine.Frame();
	}

	/// <summary>A fresh profile made by the menu's first start, then the named scene.</summary>
	public static void WithProfile(string scene)
	{
		Start("Menu", true);
		Do("set nameText Tester");
		Do("MenuManager FirstTimeLoad");
		Start(scene);
	}

	/// <summary>Runs these steps with the web servers out of reach (a closed port on this machine).</summary>
	public static void WithoutServer(System.Action steps)
	{
		string local = System.Environment.GetEnvironmentVariable("UNITY_WWW_BASE");
		System.Environment.SetEnvironmentVariable("UNITY_WWW_BASE", "http://127.0.0.1:9/");
		try { steps(); }
		finally { System.Environment.SetEnvironmentVariable("UNITY_WWW_BASE", local); }
	}

	public static void Do(params string[] lines) { foreach (string line in lines) Program.Step(line); }
	public static T Get<T>(string name) where T : class { return GameObject.Find(name).GetComponent<T>(); }
	public static string Text(string name) { return Get<UILabel>(name).text; }
	public static bool Shown(string name) { return GameObject.Find(name) != null; }
	public static PlayerInfo Profile() { return PlayerInfo.Deserialize(PlayerPrefs.GetString(PlayerPrefs.GetString("PlayerName") + "info")); }
	public static void NoErrors() { Assert.True(Engine.errors.Count == 0, string.Join("\n", Engine.errors)); }
}
