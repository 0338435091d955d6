// Stand-in for the Unity engine's object model (Object, GameObject, Component, MonoBehaviour,
// Transform): a plain runtime that finds the scripts' callbacks and messages by reflection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// A small engine runtime. GameObjects register with Engine when they are created, hold their
	/// Components, and route messages, activation and searches through Engine. Instantiate clones a
	/// tree with Serializer, remaps references that point inside it to the copies, then activates
	/// the copy.
	/// </summary>
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
	public enum Space { World, Self }

	public class Object
	{
		internal bool destroyed;
		string objectName = string.Empty;
		public virtual string name { get { return objectName; } set { objectName = value; } }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static bool operator ==(Object a, Object b) { return IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public override bool Equals(object o) { return o is Object other ? this == other : o == null && destroyed; }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name; }

		/// <summary>Destroyed at the end of the frame.</summary>
		public static void Destroy(Object o) { if (!IsNull(o)) Engine.destroyQueue.Add(o); }
		public static void DontDestroyOnLoad(Object o)
		{
			GameObject go = o is Component c ? c.gameObject : o as GameObject;
			if (go != null) go.transform.root.gameObject.keep = true;
		}
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject source = original is Component c ? c.gameObject : (GameObject)original;
			var map = new Dictionary<Object, Object>();
			GameObject copy = Serializer.CloneTree(source, map);
			copy.name = source.name + "(Clone)";
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			Serializer.CopyFields(map);
			Engine.Activate(copy);
			return map[original];
		}
		public static Object Instantiate(Object original) { GameObject g = original is Component c ? c.gameObject : (GameObject)original; return Instantiate(original, g.transform.position, g.transform.rotation); }
		public static T[] FindObjectsOfType<T>() where T : Object
		{
			return Engine.SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfValue = true;
		internal bool keep;
		/// <summary>A prefab: an asset, not in the scene. Set by the host on a root.</summary>
		public bool isAsset;
		public string tag = "Untagged";
		public Transform transform { get; private set; }
		public GameObject gameObject { get { return this; } }

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			Attach(transform);
			Engine.objects.Add(this);
		}

		internal bool InScene { get { return !destroyed && !transform.root.gameObject.isAsset; } }
		public bool activeSelf { get { return activeSelfValue; } }
		public bool activeInHierarchy { get { return activeSelfValue && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }

		void Attach(Component c) { c.gameObject = this; components.Add(c); }

		public void SetActive(bool value)
		{
			if (value == activeSelfValue) return;
			var before = Engine.Behaviours(this, true);
			activeSelfValue = value;
			if (value) Engine.Activate(this);
			else foreach (MonoBehaviour b in before) Engine.Disable(b);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(r.type) == null) AddComponent(r.type);
			var c = (Component)Activator.CreateInstance(type, true);
			Serializer.FillDefaults(c, 0);
			Attach(c);
			if (c is MonoBehaviour b && InScene && activeInHierarchy && !Engine.building) Engine.Enable(b);
			return c;
		}
		internal Component AddCopy(Type type) { var c = (Component)Activator.CreateInstance(type, true); Attach(c); return c; }

		public T GetComponent<T>() where T : class { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type type) { return components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c)); }
		public T[] GetComponentsInChildren<T>() where T : class
		{
			var list = new List<T>();
			if (activeInHierarchy) Collect(this, list);
			return list.ToArray();
		}
		static void Collect<T>(GameObject g, List<T> list) where T : class
		{
			list.AddRange(g.components.Where(c => !c.destroyed).OfType<T>());
			foreach (Transform t in g.transform) if (t.gameObject.activeSelf) Collect(t.gameObject, list);
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			if (activeInHierarchy)
				foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList())
					received |= Engine.Call(b, methodName, value);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
		public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }
		/// <summary>
		/// Each object gets the message with DontRequireReceiver, so RequireReceiver never logs an
		/// error here, unlike Unity, which logs one when nothing in the hierarchy receives the
		/// message.
		/// </summary>
		public void BroadcastMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!activeInHierarchy) return;
			SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
			foreach (Transform t in transform) t.gameObject.BroadcastMessage(methodName, value, options);
		}

		public static GameObject FindGameObjectWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }
		public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
		/// <summary>
		/// A tag that is not defined gives an empty array here, and null from
		/// FindGameObjectWithTag, unlike Unity, which throws.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return Engine.SceneObjects().Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
		}
		/// <summary>
		/// Matches the whole name only, while Unity's Find also takes a slash-separated path; here
		/// such a path finds only an object named with that exact string.
		/// </summary>
		public static GameObject Find(string name) { return Engine.SceneObjects().FirstOrDefault(g => g.name == name && g.activeInHierarchy); }
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public Renderer renderer { get { return gameObject.renderer; } }
		public AudioSource audio { get { return gameObject.audio; } }
		public Animation animation { get { return gameObject.animation; } }
		public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { gameObject.BroadcastMessage(methodName, options); }
		/// <summary>Engine-driven components (physics, animation) advance here each frame.</summary>
		internal virtual void Tick(float dt) { }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, onEnabled, started;

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
		public void Invoke(string methodName, float time) { Engine.invokes.Add(new Engine.Invocation { owner = this, method = methodName, due = Time.time + time, rate = -1 }); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.invokes.Add(new Engine.Invocation { owner = this, method = methodName, due = Time.time + time, rate = repeatRate }); }
		public void CancelInvoke(string methodName) { Engine.invokes.RemoveAll(i => i.owner == this && i.method == methodName); }
		public static void print(object message) { Debug.Log(message); }
	}

	public class Transform : Component, IEnumerable
	{
		Transform parentValue;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;

		public Transform parent
		{
			get { return parentValue; }
			set
			{
				Vector3 p = position; Quaternion r = rotation;
				if (parentValue != null) parentValue.children.Remove(this);
				parentValue = value;
				if (value != null) value.children.Add(this);
				position = p; rotation = r;
			}
		}
		public Transform root { get { return parentValue == null ? this : parentValue.root; } }
		public Vector3 position
		{
			get { return parentValue == null ? localPosition : parentValue.position + parentValue.rotation * localPosition; }
			set { localPosition = parentValue == null ? value : Quaternion.Inverse(parentValue.rotation) * (value - parentValue.position); }
		}
		public Quaternion rotation
		{
			get { return parentValue == null ? localRotation : parentValue.rotation * localRotation; }
			set { localRotation = parentValue == null ? value : Quaternion.Inverse(parentValue.rotation) * value; }
		}
		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
		public void Translate(Vector3 translation, Space relativeTo) { position = position + (relativeTo == Space.World ? translation : rotation * translation); }
	}

	/// <summary>Unity's copy rules for Instantiate and its defaults for AddComponent.</summary>
	static class Serializer
	{
		static readonly Type[] engineBases = { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform) };

		internal static IEnumerable<FieldInfo> Fields(Type type)
		{
			for (Type t = type; t != null && t != typeof(object) && !engineBases.Contains(t); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsNotSerialized && !f.IsInitOnly && Serializable(f.FieldType))
						yield return f;
		}

		static bool Serializable(Type t)
		{
			// Any struct passes here, while Unity serializes a custom struct only if it is marked
			// Serializable.
			if (t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return Serializable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
			return t.IsSerializable && !t.IsGenericType && t.Assembly != typeof(object).Assembly && !typeof(Delegate).IsAssignableFrom(t);
		}

		internal static void FillDefaults(object target, int depth)
		{
			if (depth > 7) return;
			foreach (FieldInfo f in Fields(target.GetType()))
			{
				if (f.GetValue(target) != null) continue;
				Type t = f.FieldType;
				if (t == typeof(string)) f.SetValue(target, string.Empty);
				else if (t.IsArray) f.SetValue(target, Array.CreateInstance(t.GetElementType(), 0));
				else if (t.IsGenericType) f.SetValue(target, Activator.CreateInstance(t));
				else if (t.IsClass && !typeof(Object).IsAssignableFrom(t))
				{
					object inner = Activator.CreateInstance(t, true);
					FillDefaults(inner, depth + 1);
					f.SetValue(target, inner);
				}
			}
		}

		internal static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
		{
			bool building = Engine.building;
			Engine.building = true;
			var copy = new GameObject(source.name) { tag = source.tag, activeSelfValue = source.activeSelfValue };
			Engine.building = building;
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			map[source] = copy;
			map[source.transform] = copy.transform;
			foreach (Component c in source.components.Where(c => !(c is Transform) && !c.destroyed)) map[c] = copy.AddCopy(c.GetType());
			foreach (Transform child in source.transform)
			{
				GameObject childCopy = CloneTree(child.gameObject, map);
				childCopy.transform.parent = copy.transform;
				childCopy.transform.localPosition = child.localPosition;
				childCopy.transform.localRotation = child.localRotation;
			}
			return copy;
		}

		internal static void CopyFields(Dictionary<Object, Object> map)
		{
			foreach (var pair in map.ToList())
				if (pair.Key is Component c && !(c is Transform))
					foreach (FieldInfo f in Fields(c.GetType())) f.SetValue(pair.Value, Copy(f.GetValue(c), map));
		}

		static object Copy(object value, Dictionary<Object, Object> map)
		{
			if (value == null) return null;
			Type t = value.GetType();
			if (value is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
			if (t.IsValueType || value is string) return value;
			if (value is Array a)
			{
				Array copy = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) copy.SetValue(Copy(a.GetValue(i), map), i);
				return copy;
			}
			if (value is IList list)
			{
				var copy = (IList)Activator.CreateInstance(t);
				foreach (object item in list) copy.Add(Copy(item, map));
				return copy;
			}
			object inner = Activator.CreateInstance(t, true);
			foreach (FieldInfo f in Fields(t)) f.SetValue(inner, Copy(f.GetValue(value), map));
			return inner;
		}
	}
}
