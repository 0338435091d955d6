// Stand-in for Unity's assets and built-in components: PlayerPrefs kept in a file, WWW over
// HttpClient, Rigidbody (moved by the engine each frame), Animation, AudioSource, Renderer, Material,
// textures, GUI (no screen: draws nothing) and the inspector attributes. Nothing is rendered.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class HideInInspector : Attribute { }
	public class SerializeField : Attribute { }
	public class ContextMenu : Attribute { public ContextMenu(string name) { } }
	public class AddComponentMenu : Attribute { public AddComponentMenu(string name) { } }
	public class RequireComponent : Attribute { public readonly Type type; public RequireComponent(Type type) { this.type = type; } }
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	public static class PlayerPrefs
	{
		/// <summary>The file that keeps them between launches (setting PLAYERPREFS_FILE).</summary>
		public static string path = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") is string p && p.Length > 0 ? p : "playerprefs.json";
		static Dictionary<string, JsonElement> values;

		static Dictionary<string, JsonElement> Values
		{
			get { return values ??= File.Exists(path) ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(path)) : new Dictionary<string, JsonElement>(); }
		}
		/// <summary>Forgets what is in memory, so the next read comes from the file (a new launch).</summary>
		public static void Reload() { values = null; }
		static void Set(string key, object value) { Values[key] = JsonSerializer.SerializeToElement(value); }
		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value); }
		public static int GetInt(string key) { return Values.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.Number ? (int)e.GetDouble() : 0; }
		public static float GetFloat(string key) { return Values.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.Number ? e.GetSingle() : 0; }
		public static string GetString(string key) { return Values.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.String ? e.GetString() : string.Empty; }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteAll() { Values.Clear(); }
		/// <summary>
		/// Only this call writes the file; Unity also writes preferences when the application
		/// quits, which this stub does not do.
		/// </summary>
		public static void Save() { File.WriteAllText(path, JsonSerializer.Serialize(Values)); }
	}

	public class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
	}

	/// <summary>A real HTTP GET, or POST of the form. With the setting UNITY_WWW_BASE every request
	/// goes to that base address instead, with the meant host as the first path segment.</summary>
	public class WWW
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		readonly Task<HttpResponseMessage> request;
		public string error, text;
		bool done;

		public WWW(string url) : this(url, null) { }
		public WWW(string url, WWWForm form)
		{
			var uri = new Uri(url);
			string local = Environment.GetEnvironmentVariable("UNITY_WWW_BASE");
			if (!string.IsNullOrEmpty(local)) uri = new Uri(local.TrimEnd('/') + "/" + uri.Host + uri.PathAndQuery);
			request = form == null ? client.GetAsync(uri) : client.PostAsync(uri, new FormUrlEncodedContent(form.fields));
		}
		public string data { get { return text; } }

		/// <summary>Waits for the answer; the engine calls it before resuming the waiting coroutine.</summary>
		internal void Complete()
		{
			if (done) return;
			done = true;
			try
			{
				HttpResponseMessage response = request.GetAwaiter().GetResult();
				text = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
				if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
			}
			catch (Exception e)
			{
				error = e.GetBaseException().Message;
			}
		}
	}

	public class Texture : Object { }
	public class Texture2D : Texture { }
	public class AudioClip : Object { }
	public class AnimationClip : Object
	{
		/// <summary>Seconds the clip lasts.</summary>
		public float length;
	}

	public class Material : Object
	{
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
		public Texture mainTexture;
		public Material() { }
		public Material(Material source)
		{
			name = source.name;
			mainTexture = source.mainTexture;
			floats = new Dictionary<string, float>(source.floats);
			offsets = new Dictionary<string, Vector2>(source.offsets);
		}
		public void SetFloat(string propertyName, float value) { floats[propertyName] = value; }
		public float GetFloat(string propertyName) { return floats.TryGetValue(propertyName, out float v) ? v : 0; }
		public void SetTextureOffset(string propertyName, Vector2 offset) { offsets[propertyName] = offset; }
		public Vector2 GetTextureOffset(string propertyName) { return offsets.TryGetValue(propertyName, out Vector2 v) ? v : Vector2.zero; }
	}

	/// <summary>
	/// A plain field: unlike Unity, reading it does not make a copy of the material for this
	/// renderer, so renderers given one Material share its changes.
	/// </summary>
	public class Renderer : Component { public Material material; }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool isPlaying;
		/// <summary>
		/// isPlaying stays true once set, because nothing plays the clip to its end; in Unity it
		/// turns false when the clip finishes.
		/// </summary>
		public void Play() { isPlaying = clip != null; }
	}

	[Serializable]
	public class AnimationState
	{
		public string name;
		public float speed = 1;
		/// <summary>Seconds played since the clip was last started.</summary>
		public float time;
		public float length;
	}

	public class Animation : Behaviour
	{
		public List<AnimationState> states = new List<AnimationState>();
		public string playing;
		public void AddClip(AnimationClip clip, string newName) { states.Add(new AnimationState { name = newName, length = clip.length }); }
		public AnimationState this[string name] { get { return states.FirstOrDefault(s => s.name == name); } }
		/// <summary>
		/// The fade length is ignored: the state simply becomes the one playing, with no blend over
		/// fadeLength as in Unity.
		/// </summary>
		public void CrossFade(string animation, float fadeLength)
		{
			AnimationState state = this[animation];
			if (state == null) { Debug.LogError("The animation state " + animation + " could not be played because it couldn't be found!"); return; }
			if (playing != animation) state.time = 0;
			playing = animation;
		}
		internal override void Tick(float dt) { if (this[playing ?? string.Empty] is AnimationState s) s.time += dt * s.speed; }
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public float mass = 1;
		public float drag;
		public void AddForce(Vector3 force) { velocity = velocity + force * (Time.deltaTime / mass); }
		/// <summary>
		/// There is no gravity and no collision here: the body only drifts by its velocity, slowed
		/// by drag, while a default Unity rigidbody also falls.
		/// </summary>
		internal override void Tick(float dt)
		{
			velocity = velocity * Math.Max(0, 1 - dt * drag);
			transform.position = transform.position + velocity * dt;
		}
	}

	public class CharacterController : Component { }

	public static class Physics
	{
		/// <summary>This stand-in has no colliders, so nothing is ever in the way.</summary>
		public static bool Linecast(Vector3 start, Vector3 end) { return false; }
	}

	public class GUISkin : Object { }

	public static class GUI
	{
		public static void Box(Rect position, string text) { }
	}
}
