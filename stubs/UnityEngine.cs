// Stand-in for the Unity engine's core: objects, components, the life cycle and frame loop, coroutines,
// cloning and serialization, messages, time, input, prefs, resources, scenes and the text screen.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.UI;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string objectName;
		public virtual string name { get { return objectName; } set { objectName = value; } }

		static bool IsNull(Object o) => (object)o == null || o.destroyed;
		public static bool operator ==(Object a, Object b) => IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !IsNull(o);
		public override bool Equals(object o) => ReferenceEquals(this, o) || o == null && destroyed;
		public override int GetHashCode() => base.GetHashCode();
		/// <summary>
		/// Gives the bare name, where Unity's Object.ToString also appends the type in parentheses.
		/// </summary>
		public override string ToString() => name;

		public static T Instantiate<T>(T original) where T : Object => (T)Engine.Clone(original, null, null, null);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Engine.Clone(original, position, rotation, null);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Engine.Clone(original, position, rotation, null);
		public static void Destroy(Object obj, float t = 0) => Engine.Destroy(obj, t);
		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
			// For a child object, this marks its root as kept. Unity accepts only root objects or
			// components on them; for anything else it warns and keeps nothing.
			if (go) go.transform.root.gameObject.keep = true;
		}
		public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
		public static T[] FindObjectsOfType<T>() where T : Object
		{
			if (typeof(T) == typeof(GameObject)) return Engine.objects.Where(g => g.activeInHierarchy).Cast<T>().ToArray();
			return Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToArray();
		}
	}

	public class Component : Object
	{
		internal GameObject go;
		public GameObject gameObject => go;
		public Transform transform => go.transform;
		public override string name { get { return go.name; } set { go.name = value; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }
		public T GetComponent<T>() => go.GetComponent<T>();
		public Component GetComponent(Type t) => go.GetComponent(t);
		public T[] GetComponents<T>() => go.GetComponents<T>();
		public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>();
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
		public T GetComponentInParent<T>() => go.GetComponentInParent<T>();
		public void SendMessage(string method, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => go.SendMessage(method, value, options);
		public void SendMessage(string method, SendMessageOptions options) => go.SendMessage(method, null, options);
		public void BroadcastMessage(string method, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => go.BroadcastMessage(method, value, options);
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;
		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				if (isEnabled == value) return;
				isEnabled = value;
				if (this is MonoBehaviour m && go != null && go.activeInHierarchy && Engine.live(go)) Engine.Enable(m, value);
			}
		}
		public bool isActiveAndEnabled => isEnabled && go != null && !destroyed && go.activeInHierarchy && Engine.live(go);
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started, onEnabled;
		/// <summary>
		/// A routine started on an inactive object still runs its first step here and is dropped at
		/// the next frame. Unity refuses to start it and logs an error.
		/// </summary>
		public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
		public Coroutine StartCoroutine(string method) => StartCoroutine((IEnumerator)Engine.Call(this, method));
		/// <summary>
		/// Stops every routine of this behaviour whose recorded name matches, including ones
		/// started from an IEnumerator. Unity's string overload stops only routines that were
		/// started by name.
		/// </summary>
		public void StopCoroutine(string method) => Engine.coroutines.RemoveAll(c => c.owner == this && c.method == method);
		public void StopCoroutine(Coroutine routine) => Engine.coroutines.Remove(routine);
		public void Invoke(string method, float time) => Engine.invokes.Add(new Engine.Invocation { owner = this, method = method, at = Time.time + time });
	}

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool self = true, keep, asset;
		public Transform transform { get; }
		public string tag = "Untagged";
		public int layer;

		public GameObject(string name = "New Game Object")
		{
			this.name = name;
			transform = new Transform { go = this };
			components.Add(transform);
			Engine.objects.Add(this);
		}
		public GameObject gameObject => this;
		public bool activeSelf => self;
		public bool activeInHierarchy => self && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		public void SetActive(bool value)
		{
			if (self == value) return;
			bool was = activeInHierarchy;
			self = value;
			if (was != activeInHierarchy && Engine.live(this)) Engine.Activation(this, !was);
		}
		/// <summary>
		/// A plain string comparison, so an undefined tag simply never matches, where Unity logs an
		/// error for it.
		/// </summary>
		public bool CompareTag(string t) => tag == t;

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type type)
		{
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(r.type) == null) AddComponent(r.type);
			Component c = (Component)Activator.CreateInstance(type, true);
			c.go = this;
			components.Add(c);
			Engine.Fill(c, 0);
			if (c is MonoBehaviour m && activeInHierarchy && Engine.live(this) && Engine.building == 0) Engine.Wake(m);
			return c;
		}
		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
		public Component GetComponent(Type t) => components.FirstOrDefault(t.IsInstanceOfType);
		public T[] GetComponents<T>() => components.OfType<T>().ToArray();
		public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => Tree(includeInactive).SelectMany(g => g.components.OfType<T>()).ToArray();
		public T GetComponentInParent<T>()
		{
			for (Transform t = transform; t != null; t = t.parent)
			{
				T c = t.gameObject.GetComponent<T>();
				if (c != null) return c;
			}
			return default(T);
		}
		internal IEnumerable<GameObject> Tree(bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy) yield break;
			yield return this;
			foreach (Transform c in transform.children.ToArray())
				foreach (GameObject g in c.gameObject.Tree(includeInactive)) yield return g;
		}

		public void SendMessage(string method, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool received = false;
			if (activeInHierarchy)
				foreach (MonoBehaviour m in GetComponents<MonoBehaviour>())
					if (Engine.Method(m.GetType(), method) != null)
					{
						received = true;
						Engine.Call(m, method, value);
					}
			if (!received && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + method + " has no receiver!");
		}
		public void SendMessage(string method, SendMessageOptions options) => SendMessage(method, null, options);
		public void BroadcastMessage(string method, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			foreach (GameObject g in Tree(false)) g.SendMessage(method, value, SendMessageOptions.DontRequireReceiver);
		}
		/// <summary>
		/// Matches the whole name only, so a name containing '/' is not walked as a hierarchy path
		/// as it is in Unity.
		/// </summary>
		public static GameObject Find(string name) => Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
	public enum Space { World, Self }

	public class Transform : Component, IEnumerable
	{
		Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent { get { return parentTransform; } set { SetParent(value); } }
		public void SetParent(Transform p, bool worldPositionStays = true)
		{
			Vector3 pos = position;
			Quaternion rot = rotation;
			bool was = go.activeInHierarchy;
			parentTransform?.children.Remove(this);
			parentTransform = p;
			p?.children.Add(this);
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
			}
			if (was != go.activeInHierarchy && Engine.live(go)) Engine.Activation(go, !was);
		}
		public Transform root => parentTransform == null ? this : parentTransform.root;
		public int childCount => children.Count;
		public int GetChildCount() => children.Count;
		public Transform GetChild(int i) => children[i];
		/// <summary>
		/// Searches direct children by exact name only, while Unity also accepts a '/'-separated
		/// path into deeper children.
		/// </summary>
		public Transform Find(string n) => children.FirstOrDefault(c => c.name == n);
		public void DetachChildren()
		{
			foreach (Transform c in children.ToArray()) c.SetParent(null);
		}
		public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

		public Vector3 position
		{
			get { return parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition); }
			set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
		public Vector3 lossyScale => parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale);
		public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }
		public Vector3 right => rotation * Vector3.right;
		public Vector3 up => rotation * Vector3.up;

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 local = localPosition + localRotation * Vector3.Scale(localScale, p);
			return parentTransform == null ? local : parentTransform.TransformPoint(local);
		}
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 local = parentTransform == null ? p : parentTransform.InverseTransformPoint(p);
			Vector3 v = Quaternion.Inverse(localRotation) * (local - localPosition);
			return new Vector3(v.x / localScale.x, v.y / localScale.y, v.z / localScale.z);
		}
		public void Rotate(Vector3 euler, Space relativeTo = Space.Self)
		{
			if (relativeTo == Space.Self) localRotation = localRotation * Quaternion.Euler(euler);
			else rotation = Quaternion.Euler(euler) * rotation;
		}
		public void Rotate(float x, float y, float z, Space relativeTo = Space.Self) => Rotate(new Vector3(x, y, z), relativeTo);
		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}
		public void LookAt(Vector3 target) => rotation = Quaternion.LookRotation(target - position);
		public void LookAt(Transform target) => LookAt(target.position);
	}

	public class Coroutine
	{
		internal MonoBehaviour owner;
		internal string method;
		internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object wait;
		internal float until;
		internal int frame;
		internal bool done;
	}
	public class YieldInstruction { }
	public class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	/// <summary>The host's handle on the world: frames, scenes, prefabs, clicks and the printed screen.</summary>
	public static class Engine
	{
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<Invocation> invokes = new List<Invocation>();
		static List<(Object obj, float at)> destroys = new List<(Object, float)>();
		static List<(string name, Action build)> scenes = new List<(string, Action)>();
		static Dictionary<Text, string> shown = new Dictionary<Text, string>();
		static Dictionary<GameObject, string> boxes = new Dictionary<GameObject, string>();
		static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static string pendingScene;
		internal static int building;
		internal static MonoBehaviour current;
		public static List<string> Lines = new List<string>();
		public static bool Quiet;
		public static bool RealTime;
		public static string SceneName;

		internal class Invocation
		{
			internal MonoBehaviour owner;
			internal string method;
			internal float at;
		}

		public static void Reset()
		{
			foreach (GameObject g in objects.ToArray()) Kill(g);
			objects.Clear(); coroutines.Clear(); invokes.Clear(); destroys.Clear(); scenes.Clear();
			shown.Clear(); boxes.Clear(); Lines.Clear();
			pendingScene = null;
			building = 0;
			SceneName = null;
			Time.Reset();
			Input.Reset();
			Resources.table.Clear();
			PlayerPrefs.Load();
			Cursor.lockState = CursorLockMode.None;
			Cursor.visible = true;
			AudioListener.pause = false;
			QualitySettings.level = 0;
			Application.absoluteURL = "";
			PhotonNetwork.Reset();
		}

		public static void Print(string line)
		{
			lock (Lines) Lines.Add(line);
			if (!Quiet) Console.WriteLine(line);
		}

		public static void RegisterScene(string name, Action build) => scenes.Add((name, build));
		internal static void LoadScene(string name) => pendingScene = name;
		internal static void LoadScene(int index) => pendingScene = scenes[index].name;

		public static void Build(Action build)
		{
			building++;
			try { build(); }
			finally { building--; }
			if (building == 0)
				foreach (GameObject g in objects.ToArray())
					if (g.transform.parent == null && g.activeInHierarchy && live(g)) Activation(g, true);
		}

		public static GameObject Prefab(GameObject go)
		{
			foreach (GameObject g in go.Tree(true).ToArray())
			{
				g.asset = true;
				objects.Remove(g);
			}
			return go;
		}

		internal static bool live(GameObject g) => !g.asset && !g.destroyed;

		public static void Click(GameObject go)
		{
			for (Transform t = go.transform; t != null; t = t.parent)
			{
				var handlers = t.GetComponents<EventSystems.IPointerClickHandler>().Where(h => !(h is Behaviour b) || b.isActiveAndEnabled).ToArray();
				if (handlers.Length == 0) continue;
				foreach (var h in handlers) Guard(() => h.OnPointerClick(new EventSystems.PointerEventData()));
				return;
			}
		}

		public static void MouseDown(GameObject go)
		{
			foreach (MonoBehaviour m in go.GetComponents<MonoBehaviour>())
				if (m.isActiveAndEnabled) Call(m, "OnMouseDown");
		}

		public static void Step(float dt)
		{
			Time.deltaTime = dt * Time.timeScale;
			Time.unscaledDeltaTime = dt;
			Time.time += Time.deltaTime;
			Time.frameCount++;
			PhotonNetwork.Tick();
			Starts();
			// FixedUpdate runs exactly once per step and sees the frame's deltaTime. Unity runs it
			// zero or more times per frame at the fixedDeltaTime interval and reports
			// fixedDeltaTime inside it.
			Each("FixedUpdate");
			Physics.Step(Time.deltaTime);
			Starts();
			Each("Update");
			foreach (Invocation i in invokes.ToArray())
				if (i.at <= Time.time)
				{
					invokes.Remove(i);
					if (i.owner) Call(i.owner, i.method);
				}
			foreach (Coroutine c in coroutines.ToArray())
				if (coroutines.Contains(c) && Ready(c)) Advance(c);
			Each("LateUpdate");
			// OnGUI is called once per step here, while Unity calls it once per GUI event, usually
			// several times a frame.
			Each("OnGUI");
			foreach (GameObject g in objects.ToArray())
				foreach (Text t in g.components.OfType<Text>())
				{
					string last;
					if (!t.isActiveAndEnabled || (shown.TryGetValue(t, out last) ? last : "") == t.text) continue;
					shown[t] = t.text;
					Print("[" + t.name + "] " + t.text);
				}
			foreach (var d in destroys.ToArray())
				if (d.at <= Time.time)
				{
					destroys.Remove(d);
					DestroyNow(d.obj);
				}
			Input.EndFrame();
			if (pendingScene != null)
			{
				string name = pendingScene;
				pendingScene = null;
				foreach (GameObject g in objects.ToArray())
					if (g.transform.parent == null && !g.keep) Kill(g);
				SceneName = name;
				Build(scenes.First(s => s.name == name).build);
			}
		}

		public static void ShowAll()
		{
			foreach (GameObject g in objects.ToArray())
			{
				foreach (Text t in g.components.OfType<Text>())
					if (t.isActiveAndEnabled && !string.IsNullOrEmpty(t.text)) Print("[" + t.name + "] " + t.text);
				foreach (InputField f in g.components.OfType<InputField>())
					if (f.isActiveAndEnabled) Print("[" + f.name + "] " + f.text);
				foreach (Slider f in g.components.OfType<Slider>())
					if (f.isActiveAndEnabled) Print("[" + f.name + "] " + f.value);
			}
		}

		internal static void Box(string text)
		{
			GameObject g = current?.gameObject;
			string last;
			if (g == null || string.IsNullOrEmpty(text) || boxes.TryGetValue(g, out last) && last == text) return;
			boxes[g] = text;
			Print("[" + g.name + "] " + text);
		}

		static IEnumerable<MonoBehaviour> Live() => objects.ToArray().SelectMany(g => g.components.OfType<MonoBehaviour>().ToArray());

		static void Starts()
		{
			foreach (MonoBehaviour m in Live())
				if (!m.started && m.isActiveAndEnabled)
				{
					m.started = true;
					object r = Call(m, "Start");
					if (r is IEnumerator e) StartCoroutine(m, e);
				}
		}

		static void Each(string method)
		{
			foreach (MonoBehaviour m in Live())
				if (m.started && m.isActiveAndEnabled && Method(m.GetType(), method) != null) Call(m, method);
		}

		internal static MethodInfo Method(Type type, string name)
		{
			MethodInfo mi;
			if (methods.TryGetValue((type, name), out mi)) return mi;
			for (Type t = type; t != null && mi == null; t = t.BaseType)
				mi = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == name);
			return methods[(type, name)] = mi;
		}

		internal static object Call(MonoBehaviour m, string name, params object[] args)
		{
			MethodInfo mi = Method(m.GetType(), name);
			if (mi == null) return null;
			ParameterInfo[] ps = mi.GetParameters();
			object[] a = ps.Select((p, i) => i < args.Length ? args[i] : p.HasDefaultValue ? p.DefaultValue : null).ToArray();
			MonoBehaviour was = current;
			current = m;
			try { return mi.Invoke(m, a); }
			catch (TargetInvocationException e) { Report(e.InnerException); return null; }
			finally { current = was; }
		}

		internal static void Guard(Action a)
		{
			try { a(); }
			catch (Exception e) { Report(e); }
		}

		static void Report(Exception e) => Print(e.GetType().Name + ": " + e.Message + " " + e.StackTrace?.Split('\n').FirstOrDefault()?.Trim());

		internal static void Wake(MonoBehaviour m)
		{
			if (!m.awoken)
			{
				m.awoken = true;
				Call(m, "Awake");
			}
			if (m.enabled && !m.onEnabled && m.gameObject.activeInHierarchy) Enable(m, true);
		}

		internal static void Enable(MonoBehaviour m, bool on)
		{
			if (m.onEnabled == on) return;
			m.onEnabled = on;
			Call(m, on ? "OnEnable" : "OnDisable");
		}

		internal static void Activation(GameObject go, bool on)
		{
			if (building > 0) return;
			foreach (GameObject g in on ? go.Tree(false).ToArray() : Branch(go).ToArray())
				foreach (MonoBehaviour m in g.GetComponents<MonoBehaviour>())
				{
					if (on && m.go != null && g.activeInHierarchy) Wake(m);
					else if (!on)
					{
						Enable(m, false);
						coroutines.RemoveAll(c => c.owner == m);
					}
				}
		}

		static IEnumerable<GameObject> Branch(GameObject g)
		{
			yield return g;
			foreach (Transform c in g.transform.children.ToArray())
				if (c.gameObject.self)
					foreach (GameObject d in Branch(c.gameObject)) yield return d;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine c = new Coroutine { owner = owner, method = routine?.GetType().Name.Split('>')[0].TrimStart('<') };
			if (routine == null) return c;
			c.stack.Push(routine);
			coroutines.Add(c);
			Advance(c);
			return c;
		}

		static bool Ready(Coroutine c)
		{
			if (!c.owner || !c.owner.gameObject.activeInHierarchy)
			{
				coroutines.Remove(c);
				return false;
			}
			switch (c.wait)
			{
				case WaitForSeconds w: return Time.time >= c.until;
				case WWW w:
					if (!RealTime) w.Wait();
					return w.isDone;
				case Coroutine o: return o.done;
				default: return Time.frameCount > c.frame;
			}
		}

		static void Advance(Coroutine c)
		{
			MonoBehaviour was = current;
			current = c.owner;
			try
			{
				while (c.stack.Count > 0)
				{
					IEnumerator top = c.stack.Peek();
					if (!top.MoveNext())
					{
						c.stack.Pop();
						continue;
					}
					if (top.Current is IEnumerator inner)
					{
						c.stack.Push(inner);
						continue;
					}
					c.wait = top.Current;
					c.frame = Time.frameCount;
					if (c.wait is WaitForSeconds w) c.until = Time.time + w.seconds;
					return;
				}
			}
			catch (Exception e) { Report(e); }
			finally { current = was; }
			c.done = true;
			coroutines.Remove(c);
		}

		internal static void Destroy(Object obj, float t)
		{
			if (obj) destroys.Add((obj, Time.time + t));
		}

		internal static void DestroyNow(Object obj)
		{
			if (!obj) return;
			if (obj is GameObject g) Kill(g);
			else if (obj is Component c)
			{
				if (c is MonoBehaviour m) Die(m);
				c.go.components.Remove(c);
				c.destroyed = true;
			}
			else obj.destroyed = true;
		}

		static void Kill(GameObject go)
		{
			if (go.destroyed) return;
			GameObject[] tree = go.Tree(true).ToArray();
			foreach (GameObject g in tree)
				foreach (MonoBehaviour m in g.GetComponents<MonoBehaviour>()) Die(m);
			go.transform.SetParent(null);
			foreach (GameObject g in tree)
			{
				g.destroyed = true;
				foreach (Component c in g.components) c.destroyed = true;
				foreach (Text t in g.components.OfType<Text>()) shown.Remove(t);
				objects.Remove(g);
			}
		}

		static void Die(MonoBehaviour m)
		{
			if (m.destroyed) return;
			if (m.onEnabled) Enable(m, false);
			if (m.awoken) Call(m, "OnDestroy");
			coroutines.RemoveAll(c => c.owner == m);
			invokes.RemoveAll(i => i.owner == m);
		}

		// Unity's serializer: serialized fields are the public and [SerializeField] ones.
		static IEnumerable<FieldInfo> Serialized(Type type)
		{
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsNotSerialized && !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField)) || t.Assembly == typeof(Engine).Assembly))
						yield return f;
		}

		static bool Plain(Type t) => t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Object).IsAssignableFrom(t)
			&& t != typeof(string) && !t.IsAbstract && t.Namespace?.StartsWith("System") != true && t.GetConstructor(Type.EmptyTypes) != null;

		internal static void Fill(object o, int depth)
		{
			if (depth > 5 || o.GetType().Assembly == typeof(Engine).Assembly) return;
			foreach (FieldInfo f in Serialized(o.GetType()))
			{
				if (f.GetValue(o) != null) continue;
				Type t = f.FieldType;
				if (t.IsArray) f.SetValue(o, Array.CreateInstance(t.GetElementType(), 0));
				else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(o, Activator.CreateInstance(t));
				else if (Plain(t))
				{
					object v = Activator.CreateInstance(t);
					Fill(v, depth + 1);
					f.SetValue(o, v);
				}
			}
		}

		static object Copy(object v, Dictionary<Object, Object> map)
		{
			switch (v)
			{
				case null: return null;
				case Object u:
					Object m;
					return map.TryGetValue(u, out m) ? m : u;
				case Array a:
					Array na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
					for (int i = 0; i < a.Length; i++) na.SetValue(Copy(a.GetValue(i), map), i);
					return na;
			}
			Type t = v.GetType();
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)Activator.CreateInstance(t);
				foreach (object e in (IList)v) list.Add(Copy(e, map));
				return list;
			}
			if (!Plain(t)) return v;
			object n = Activator.CreateInstance(t);
			foreach (FieldInfo f in Serialized(t)) f.SetValue(n, Copy(f.GetValue(v), map));
			return n;
		}

		static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map, List<Component> pairs)
		{
			int was = objects.Count;
			GameObject g = new GameObject(src.name) { tag = src.tag, layer = src.layer };
			g.self = src.self;
			map[src] = g;
			map[src.transform] = g.transform;
			g.transform.localPosition = src.transform.localPosition;
			g.transform.localRotation = src.transform.localRotation;
			g.transform.localScale = src.transform.localScale;
			foreach (Component c in src.components.Skip(1))
			{
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.go = g;
				g.components.Add(n);
				map[c] = n;
				pairs.Add(c);
			}
			foreach (Transform child in src.transform.children)
				CloneTree(child.gameObject, map, pairs).transform.SetParent(g.transform, false);
			return g;
		}

		/// <summary>Instantiate: clones the original's hierarchy; setup runs before Awake.</summary>
		public static Object Clone(Object original, Vector3? position, Quaternion? rotation, Action<GameObject> setup)
		{
			GameObject src = original as GameObject ?? (original as Component)?.gameObject;
			if (src == null) return original;
			var map = new Dictionary<Object, Object>();
			var pairs = new List<Component>();
			GameObject g;
			building++;
			try
			{
				g = CloneTree(src, map, pairs);
				g.name = src.name + "(Clone)";
				foreach (Component c in pairs)
				{
					Component n = (Component)map[c];
					foreach (FieldInfo f in Serialized(c.GetType())) f.SetValue(n, Copy(f.GetValue(c), map));
					if (c is Behaviour b) ((Behaviour)n).enabled = b.enabled;
				}
				if (position.HasValue) g.transform.position = position.Value;
				if (rotation.HasValue) g.transform.rotation = rotation.Value;
				setup?.Invoke(g);
			}
			finally { building--; }
			if (g.activeInHierarchy && building == 0) Activation(g, true);
			return original is GameObject ? g : map[original];
		}
	}

	public static class Time
	{
		public static float deltaTime, unscaledDeltaTime, time, timeScale = 1, fixedDeltaTime = 0.02f;
		public static int frameCount;
		internal static void Reset()
		{
			deltaTime = unscaledDeltaTime = time = 0;
			timeScale = 1;
			frameCount = 0;
		}
	}

	public static class Debug
	{
		public static void Log(object message) => Engine.Print(message?.ToString());
		/// <summary>
		/// Errors print exactly like ordinary log lines, without the error level or stack trace
		/// that Unity attaches.
		/// </summary>
		public static void LogError(object message) => Engine.Print(message?.ToString());
		public static void LogErrorFormat(string format, params object[] args) => Engine.Print(string.Format(format, args));
	}

	public static class Application
	{
		public static string absoluteURL = "";
		public static string loadedLevelName => Engine.SceneName;
		/// <summary>
		/// Both methods only print their argument; nothing is opened in a browser or evaluated as
		/// Unity would.
		/// </summary>
		public static void OpenURL(string url) => Engine.Print(url);
		public static void ExternalEval(string script) => Engine.Print(script);
		public static void LoadLevel(string name) => Engine.LoadScene(name);
		public static void LoadLevel(int index) => Engine.LoadScene(index);
	}

	public enum KeyCode
	{
		None, Backspace, Tab, Return, Escape, Space, Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow, DownArrow, RightArrow, LeftArrow, LeftShift, RightShift, LeftControl, RightControl, LeftAlt, RightAlt,
		Mouse0, Mouse1, Mouse2
	}

	public static class Input
	{
		static HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), tapped = new HashSet<KeyCode>();
		static Dictionary<string, float> axes = new Dictionary<string, float>();
		public static Vector3 mousePosition;

		internal static void Reset()
		{
			held.Clear(); down.Clear(); tapped.Clear(); axes.Clear();
			mousePosition = new Vector3(Screen.width / 2, Screen.height / 2, 0);
		}
		internal static void EndFrame()
		{
			down.Clear(); axes.Clear();
			foreach (KeyCode k in tapped) held.Remove(k);
			tapped.Clear();
		}
		public static KeyCode Parse(string key)
		{
			int n;
			if (int.TryParse(key, out n)) return KeyCode.Alpha0 + n;
			if (key.StartsWith("mouse ")) return KeyCode.Mouse0 + int.Parse(key.Substring(6));
			return (KeyCode)Enum.Parse(typeof(KeyCode), key.Replace(" ", ""), true);
		}
		public static void Press(KeyCode k)
		{
			if (!held.Contains(k)) down.Add(k);
			held.Add(k);
			tapped.Add(k);
		}
		public static void Hold(KeyCode k, bool on)
		{
			if (on && held.Add(k)) down.Add(k);
			if (!on) held.Remove(k);
		}
		public static void PressMouse(int button) => Press(KeyCode.Mouse0 + button);
		public static void HoldMouse(int button, bool on) => Hold(KeyCode.Mouse0 + button, on);
		public static void SetAxis(string name, float value) => axes[name] = value;

		public static bool GetKey(KeyCode k) => held.Contains(k);
		public static bool GetKeyDown(KeyCode k) => down.Contains(k);
		public static bool GetKey(string k) => GetKey(Parse(k));
		public static bool GetKeyDown(string k) => GetKeyDown(Parse(k));
		public static bool GetMouseButton(int b) => GetKey(KeyCode.Mouse0 + b);
		public static bool GetMouseButtonDown(int b) => GetKeyDown(KeyCode.Mouse0 + b);
		/// <summary>
		/// Any axis not set during this frame reads 0, where Unity throws for an axis name missing
		/// from the input settings.
		/// </summary>
		public static float GetAxis(string name)
		{
			float v;
			return axes.TryGetValue(name, out v) ? v : 0;
		}
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, string> prefs = new Dictionary<string, string>();
		static string Path => Environment.GetEnvironmentVariable("PLAYERPREFS_PATH") ?? System.IO.Path.Combine(System.IO.Path.GetTempPath(), "game-playerprefs.txt");
		internal static void Load()
		{
			prefs.Clear();
			if (File.Exists(Path))
				foreach (string line in File.ReadAllLines(Path))
				{
					string[] kv = line.Split('\t');
					if (kv.Length == 2) prefs[kv[0]] = kv[1];
				}
		}
		static void Set(string key, string value)
		{
			prefs[key] = value;
			// Each set rewrites the whole file at once, whereas Unity holds changes in memory
			// until they are saved or the application quits.
			File.WriteAllLines(Path, prefs.Select(p => p.Key + "\t" + p.Value));
		}
		static string Get(string key)
		{
			string v;
			return prefs.TryGetValue(key, out v) ? v : null;
		}
		public static void SetString(string key, string value) => Set(key, value);
		public static void SetInt(string key, int value) => Set(key, value.ToString(System.Globalization.CultureInfo.InvariantCulture));
		public static void SetFloat(string key, float value) => Set(key, value.ToString("R", System.Globalization.CultureInfo.InvariantCulture));
		public static string GetString(string key, string defaultValue = "") => Get(key) ?? defaultValue;
		/// <summary>
		/// A stored value that is not a number throws a FormatException here, while Unity returns
		/// the default when the key holds another type.
		/// </summary>
		public static int GetInt(string key, int defaultValue = 0) => Get(key) == null ? defaultValue : int.Parse(Get(key), System.Globalization.CultureInfo.InvariantCulture);
		public static float GetFloat(string key, float defaultValue = 0) => Get(key) == null ? defaultValue : float.Parse(Get(key), System.Globalization.CultureInfo.InvariantCulture);
	}

	public static class Resources
	{
		internal static Dictionary<string, Object> table = new Dictionary<string, Object>();
		public static void Add(string path, Object asset) => table[path] = asset;
		public static T Load<T>(string path) where T : Object
		{
			Object o;
			if (!table.TryGetValue(path, out o)) return null;
			if (o is GameObject g && typeof(Component).IsAssignableFrom(typeof(T))) return (T)(Object)g.GetComponent(typeof(T));
			return o as T;
		}
		public static Object Load(string path) => Load<Object>(path);
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed sizes that nothing here changes, unlike Unity, where they report the actual
		/// window.
		/// </summary>
		public static int width = 1280, height = 720;
	}

	public enum CursorLockMode { None, Locked, Confined }
	public static class Cursor
	{
		public static CursorLockMode lockState;
		public static bool visible = true;
	}

	public static class QualitySettings
	{
		/// <summary>
		/// A fixed list of level names, where Unity takes them from the project's quality settings.
		/// </summary>
		public static string[] names = { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" };
		internal static int level;
		public static int GetQualityLevel() => level;
		public static void SetQualityLevel(int index, bool applyExpensiveChanges = true) => level = Math.Max(0, Math.Min(index, names.Length - 1));
		public static void IncreaseLevel(bool applyExpensiveChanges = false) => SetQualityLevel(level + 1);
		public static void DecreaseLevel(bool applyExpensiveChanges = false) => SetQualityLevel(level - 1);
	}

	public class GUIStyleState
	{
		public Texture2D background;
	}
	public class GUIStyle
	{
		public GUIStyleState normal = new GUIStyleState();
		public int fontSize;
	}
	public class GUISkin
	{
		public GUIStyle box = new GUIStyle();
	}
	public static class GUI
	{
		public static Color color = Color.white;
		public static GUISkin skin = new GUISkin();
		/// <summary>
		/// Nothing is drawn. The text is printed under the name of the behaviour whose method is
		/// running, and only when it differs from that object's previous box text. Position and
		/// style are ignored.
		/// </summary>
		public static void Box(Rect position, string text) => Engine.Box(text);
		public static void Box(Rect position, string text, GUIStyle style) => Engine.Box(text);
		/// <summary>
		/// Draws nothing, unlike Unity, which renders the texture.
		/// </summary>
		public static void DrawTexture(Rect position, Texture image) { }
	}
	public static class Gizmos
	{
		public static Color color;
		public static void DrawWireSphere(Vector3 center, float radius) { }
		public static void DrawLine(Vector3 from, Vector3 to) { }
	}

	[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
	[AttributeUsage(AttributeTargets.Field)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
	[AttributeUsage(AttributeTargets.Class)] public class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		internal Type type;
		public RequireComponent(Type type) { this.type = type; }
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static void LoadScene(int index) => Engine.LoadScene(index);
		public static void LoadScene(string name) => Engine.LoadScene(name);
	}
}
