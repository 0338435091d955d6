// Stand-in for the Unity engine's player loop: scenes registered by name, the frame loop with
// Start/FixedUpdate/Update/OnGUI, invokes and coroutines on scaled game time, and the host's input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class YieldInstruction { }
	public class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
	public class WaitForEndOfFrame : YieldInstruction { }
	public class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal object wait;
		internal float until;
		internal int frame;
		internal bool done;
	}

	/// <summary>The host's side of the engine: scenes, the loop, input and the log.</summary>
	public static class Engine
	{
		internal class Invocation { public MonoBehaviour owner; public string method; public float due, rate; }

		public const float FrameTime = 0.02f;
		public static TextWriter log = Console.Out;
		public static readonly List<string> errors = new List<string>();
		public static bool quit;
		public static RuntimePlatform platform = Environment.GetEnvironmentVariable("UNITY_PLATFORM") is string p && p.Length > 0 ? (RuntimePlatform)Enum.Parse(typeof(RuntimePlatform), p) : RuntimePlatform.Android;
		public static readonly List<Action> frameHooks = new List<Action>();
		public static readonly List<Action> resetHooks = new List<Action>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Object> destroyQueue = new List<Object>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		internal static bool building;
		internal static string pendingLevel;
		internal static string loadedLevel = string.Empty;
		public static int frameCount;

		public static void RegisterScene(string name, Action build) { scenes[name] = build; }
		public static bool HasScene(string name) { return scenes.ContainsKey(name); }

		/// <summary>Clears every object, timer and setting, as a fresh launch would.</summary>
		public static void Reset()
		{
			objects.Clear(); destroyQueue.Clear(); invokes.Clear(); coroutines.Clear(); errors.Clear();
			pendingLevel = null; loadedLevel = string.Empty; quit = false; frameCount = 0;
			Time.time = 0; Time.timeScale = 1; Time.deltaTime = 0;
			Input.Reset();
			foreach (Action a in resetHooks) a();
		}

		/// <summary>Every object in the scene, active or not (for the host's show).</summary>
		public static IEnumerable<GameObject> SceneObjects() { return objects.Where(g => g.InScene).ToList(); }

		internal static List<MonoBehaviour> Behaviours(GameObject root, bool activeOnly)
		{
			var list = new List<MonoBehaviour>();
			void Walk(GameObject g)
			{
				if (activeOnly && !g.activeInHierarchy) return;
				list.AddRange(g.components.OfType<MonoBehaviour>().Where(b => !b.destroyed));
				foreach (Transform t in g.transform) Walk(t.gameObject);
			}
			Walk(root);
			return list;
		}

		internal static void Activate(GameObject g)
		{
			if (building || !g.InScene) return;
			foreach (MonoBehaviour b in Behaviours(g, true)) Enable(b);
		}

		internal static void Enable(MonoBehaviour b)
		{
			if (!b.awoken) { b.awoken = true; Call(b, "Awake", NoArg); }
			if (b.enabled && !b.onEnabled && !b.destroyed && b.gameObject.activeInHierarchy) { b.onEnabled = true; Call(b, "OnEnable", NoArg); }
		}

		internal static void Disable(MonoBehaviour b)
		{
			if (b.onEnabled) { b.onEnabled = false; Call(b, "OnDisable", NoArg); }
		}

		internal static readonly object NoArg = new object();

		static MethodInfo Find(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out MethodInfo found)) return found;
			for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(m => m.Name == name && m.GetParameters().Length <= 1).OrderBy(m => m.GetParameters().Length).FirstOrDefault();
			return methods[(type, name)] = found;
		}

		/// <summary>Calls a callback or message on a script; an exception is logged, as in Unity.</summary>
		internal static bool Call(MonoBehaviour b, string name, object arg)
		{
			MethodInfo m = Find(b.GetType(), name);
			if (m == null) return false;
			ParameterInfo[] ps = m.GetParameters();
			object[] args = ps.Length == 0 ? null : new[] { Convert(arg == NoArg ? null : arg, ps[0].ParameterType) };
			try
			{
				if (m.Invoke(b, args) is IEnumerator routine) StartCoroutine(b, routine);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogError(e.InnerException.GetType().Name + ": " + e.InnerException.Message + " in " + b.GetType().Name + "." + name + "\n" + e.InnerException.StackTrace);
			}
			return true;
		}

		static object Convert(object value, Type type)
		{
			if (value == null) return type.IsValueType ? Activator.CreateInstance(type) : null;
			if (type.IsInstanceOfType(value)) return value;
			if (type.IsEnum) return Enum.Parse(type, value.ToString());
			if (type == typeof(Vector3) && value is string s)
			{
				float[] v = s.Split(',').Select(n => float.Parse(n, System.Globalization.CultureInfo.InvariantCulture)).ToArray();
				return new Vector3(v[0], v[1], v[2]);
			}
			return System.Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture);
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			var c = new Coroutine { owner = owner, routine = routine };
			coroutines.Add(c);
			Step(c);
			return c;
		}

		static void Step(Coroutine c)
		{
			try
			{
				if (!c.routine.MoveNext()) { c.done = true; return; }
			}
			catch (Exception e)
			{
				c.done = true;
				Debug.LogError(e.GetType().Name + ": " + e.Message + " in a coroutine of " + c.owner.GetType().Name + "\n" + e.StackTrace);
				return;
			}
			c.wait = c.routine.Current;
			c.frame = frameCount;
			if (c.wait is WaitForSeconds w) c.until = Time.time + w.seconds;
		}

		static void Resume(bool endOfFrame)
		{
			foreach (Coroutine c in coroutines.ToList())
			{
				if (c.done) continue;
				if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) { c.done = true; continue; }
				if (endOfFrame != c.wait is WaitForEndOfFrame) continue;
				// Any other yielded value resumes on the next frame, so a yielded Coroutine is not
				// waited for, unlike Unity, which resumes only once that coroutine ends.
				bool ready = endOfFrame || frameCount > c.frame && (!(c.wait is WaitForSeconds) || Time.time >= c.until - 0.0001f);
				// This blocks until the response arrives, so the game does not keep running during
				// a download as it does in Unity.
				if (c.wait is WWW www) www.Complete();
				if (ready) Step(c);
			}
			coroutines.RemoveAll(c => c.done);
		}

		/// <summary>Builds the named scene at once (the host's first load).</summary>
		public static void LoadScene(string name)
		{
			foreach (GameObject g in SceneObjects().Where(g => g.transform.parent == null && !g.keep)) DestroyNow(g);
			loadedLevel = name;
			building = true;
			try { scenes[name](); } finally { building = false; }
			foreach (GameObject g in SceneObjects().Where(g => g.transform.parent == null)) Activate(g);
		}

		static void DestroyNow(Object o)
		{
			if (o.destroyed) return;
			if (o is GameObject g)
			{
				// Only OnDisable is sent here; Unity also sends OnDestroy to each script of a
				// destroyed object.
				foreach (MonoBehaviour b in Behaviours(g, false)) Disable(b);
				void Mark(GameObject x)
				{
					x.destroyed = true;
					foreach (Component c in x.components) c.destroyed = true;
					objects.Remove(x);
					foreach (Transform t in x.transform) Mark(t.gameObject);
				}
				Mark(g);
				if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
			}
			else if (o is Component c)
			{
				if (c is MonoBehaviour b) Disable(b);
				c.destroyed = true;
				c.gameObject.components.Remove(c);
			}
			else o.destroyed = true;
		}

		static bool Live(MonoBehaviour b) { return !b.destroyed && b.enabled && b.gameObject.InScene && b.gameObject.activeInHierarchy; }

		/// <summary>One frame of FrameTime seconds of game time, times Time.timeScale.</summary>
		public static void Frame()
		{
			frameCount++;
			Time.deltaTime = FrameTime * Time.timeScale;
			Time.time += Time.deltaTime;
			Input.BeginFrame();
			foreach (Action hook in frameHooks.ToList()) hook();
			var roots = SceneObjects().Where(g => g.transform.parent == null).ToList();
			var all = roots.SelectMany(g => Behaviours(g, true)).ToList();
			foreach (MonoBehaviour b in all) if (!b.started && Live(b)) { b.started = true; Call(b, "Start", NoArg); }
			// FixedUpdate runs once per frame whatever Time.timeScale is, where Unity runs it once
			// per fixed step of game time, so zero or several times a frame.
			foreach (MonoBehaviour b in all) if (b.started && Live(b)) Call(b, "FixedUpdate", NoArg);
			foreach (GameObject g in SceneObjects()) if (g.activeInHierarchy) foreach (Component c in g.components.ToList()) c.Tick(Time.deltaTime);
			foreach (MonoBehaviour b in all) if (b.started && Live(b)) Call(b, "Update", NoArg);
			foreach (Invocation i in invokes.ToList())
			{
				if (i.owner.destroyed) { invokes.Remove(i); continue; }
				if (Time.time < i.due - 0.0001f) continue;
				if (i.rate < 0) invokes.Remove(i); else i.due += Math.Max(i.rate, Time.deltaTime);
				Call(i.owner, i.method, NoArg);
			}
			Resume(false);
			foreach (MonoBehaviour b in all) if (b.started && Live(b)) Call(b, "OnGUI", NoArg);
			Resume(true);
			while (destroyQueue.Count > 0)
			{
				var queue = destroyQueue.ToList();
				destroyQueue.Clear();
				foreach (Object o in queue) DestroyNow(o);
			}
			if (pendingLevel != null)
			{
				string level = pendingLevel;
				pendingLevel = null;
				LoadScene(level);
			}
		}

		/// <summary>Runs frames for this many seconds of real (unscaled) frame time.</summary>
		public static void Wait(float seconds)
		{
			for (int i = 0; i < Math.Round(seconds / FrameTime) && !quit; i++) Frame();
		}

		internal static void Log(string line, bool error)
		{
			if (error) errors.Add(line);
			log.WriteLine(error ? "ERROR: " + line : line);
		}
	}

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		/// <summary>
		/// No smoothing: this is the last frame's delta, unlike Unity's average over recent frames.
		/// </summary>
		public static float smoothDeltaTime { get { return deltaTime; } }
		public static float timeScale = 1;
	}

	public enum RuntimePlatform { Android, WindowsEditor, OSXEditor, LinuxPlayer }

	public static class Application
	{
		public static RuntimePlatform platform { get { return Engine.platform; } }
		public static string loadedLevelName { get { return Engine.loadedLevel; } }
		public static void LoadLevel(string name)
		{
			if (Engine.HasScene(name)) Engine.pendingLevel = name;
			else Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
		}
		/// <summary>
		/// Only logs the address; Unity opens it in the browser.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
		public static void Quit() { Engine.quit = true; }
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.Log(message + string.Empty, false); }
		public static void LogError(object message) { Engine.Log(message + string.Empty, true); }
	}
}
