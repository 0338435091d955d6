// Stand-in for Unity's Input, Screen, SystemInfo and QualitySettings: the host feeds keys, taps and
// drags one frame at a time; as in Unity by default, the first touch also acts as the mouse.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode { None, Alpha1, Alpha2, K, Escape }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public Vector2 deltaPosition;
		public TouchPhase phase;
	}

	public static class Input
	{
		class Step { public KeyCode key; public Touch[] touches = new Touch[0]; public bool down, held, up; public Vector3 mouse; }

		static readonly Queue<Step> queue = new Queue<Step>();
		static Step now = new Step();
		static Vector3 mouse;

		internal static void Reset() { queue.Clear(); now = new Step(); mouse = Vector3.zero; }
		internal static void BeginFrame()
		{
			now = queue.Count > 0 ? queue.Dequeue() : new Step();
			if (now.touches.Length > 0) now.mouse = now.touches[0].position;
			if (now.down || now.held || now.up) mouse = now.mouse;
		}

		/// <summary>The host's key press: down on the next frame.</summary>
		public static void PressKey(KeyCode key) { queue.Enqueue(new Step { key = key }); }

		/// <summary>The host's drag: a finger on Android, the mouse elsewhere, down at (x, y), moved
		/// by (dx, dy) over a few frames, then up; (0, 0) is a plain tap or click.</summary>
		public static void Drag(float x, float y, float dx, float dy)
		{
			const int moves = 5;
			var start = new Vector2(x, y);
			var step = new Vector2(dx / moves, dy / moves);
			bool touch = Application.platform == RuntimePlatform.Android;
			for (int i = 0; i <= moves + 1; i++)
			{
				Vector2 at = start + step * Math.Min(i, moves);
				var phase = i == 0 ? TouchPhase.Began : i > moves ? TouchPhase.Ended : TouchPhase.Moved;
				var s = new Step { down = i == 0, held = i <= moves, up = i > moves, mouse = at };
				if (touch) s.touches = new[] { new Touch { fingerId = 0, position = at, deltaPosition = phase == TouchPhase.Moved ? step : Vector2.zero, phase = phase } };
				queue.Enqueue(s);
			}
		}

		public static bool GetKeyDown(KeyCode key) { return now.key == key && key != KeyCode.None; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && now.down; }
		public static bool GetMouseButton(int button) { return button == 0 && now.held; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && now.up; }
		public static Vector3 mousePosition { get { return mouse; } }
		public static Touch[] touches { get { return now.touches; } }
	}

	public static class Screen
	{
		public static int width = 1280;
		public static int height = 720;
		public static bool lockCursor;
	}

	public static class SystemInfo
	{
		/// <summary>This machine's memory in MB.</summary>
		public static int systemMemorySize { get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); } }
	}

	public static class QualitySettings
	{
		/// <summary>The project's quality levels; the host sets their names.</summary>
		public static string[] names = { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" };
		static int level;
		public static int GetQualityLevel() { return level; }
		public static void SetQualityLevel(int index) { level = Math.Max(0, Math.Min(names.Length - 1, index)); }
		public static void IncreaseLevel(bool applyExpensiveChanges) { SetQualityLevel(level + 1); }
		public static void DecreaseLevel(bool applyExpensiveChanges) { SetQualityLevel(level - 1); }
	}
}
