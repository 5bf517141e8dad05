// Stand-in for the UnityEngine runtime (Unity 4), written for this project's scripts: the object
// model (Object, GameObject, Component, MonoBehaviour, Transform), the frame loop with Unity's
// messages and coroutines, Time, scenes by name, PlayerPrefs and Debug. It is not Unity's code and
// holds no game logic; the host program (player/) drives it through EngineHost.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string objName = "";
		public virtual string name { get { return objName; } set { objName = value; } }
		public HideFlags hideFlags;

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public override bool Equals(object o) { return o is Object ? this == (Object)o : (o == null && IsNull(this)); }
		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		public static Object Instantiate(Object original) { return Cloner.Clone(original, null, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Cloner.Clone(original, position, rotation); }
		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t)
		{
			if (IsNull(obj)) return;
			if (t <= 0f) { EngineHost.pendingDestroy.Add(obj); }
			else EngineHost.timedDestroy.Add(new KeyValuePair<float, Object>(Time.time + t, obj));
		}
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			if (go == null && target is Component) go = ((Component)target).gameObject;
			if (go != null) go.transform.root.gameObject.keepOnLoad = true;
		}
		public static Object FindObjectOfType(Type type)
		{
			foreach (GameObject go in EngineHost.AllObjects())
				if (go.activeInHierarchy)
					foreach (Component c in go.components)
						if (type.IsInstanceOfType(c)) return c;
			return null;
		}
		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in EngineHost.AllObjects())
				if (go.activeInHierarchy)
					foreach (Component c in go.components)
						if (type.IsInstanceOfType(c)) found.Add(c);
			return found.ToArray();
		}
	}

	public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSave = 4, NotEditable = 8, HideAndDontSave = 13 }
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
	public enum Space { World, Self }

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool activeSelfFlag = true;
		internal bool keepOnLoad;
		public string tag = "Untagged";
		public int layer;
		Transform tr;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, true) { }
		internal GameObject(string name, bool register)
		{
			this.name = name;
			tr = new Transform();
			tr.gameObjectRef = this;
			components.Add(tr);
			if (register) EngineHost.Register(this);
		}
		public GameObject(string name, params Type[] types) : this(name)
		{
			foreach (Type t in types) AddComponent(t);
		}

		public Transform transform { get { return tr; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return activeSelfFlag; } }
		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }
		public bool activeInHierarchy
		{
			get
			{
				if (destroyed || !activeSelfFlag) return false;
				return tr.parent == null || tr.parent.gameObject.activeInHierarchy;
			}
		}
		public bool CompareTag(string t) { return tag == t; }

		public void SetActive(bool value)
		{
			if (value == activeSelfFlag || destroyed) return;
			bool wasActive = activeInHierarchy;
			if (!value) { if (wasActive) EngineHost.Deactivate(this); activeSelfFlag = false; }
			else { activeSelfFlag = true; if (activeInHierarchy) EngineHost.Activate(this); }
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type t)
		{
			Component c = (Component)Activator.CreateInstance(t, true);
			c.gameObjectRef = this;
			c.name = name;
			components.Add(c);
			foreach (object a in t.GetCustomAttributes(typeof(RequireComponent), true))
			{
				RequireComponent r = (RequireComponent)a;
				if (r.m_Type0 != null && GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
			}
			if (activeInHierarchy) EngineHost.Wake(c);
			return c;
		}
		public Component GetComponent(Type t)
		{
			foreach (Component c in components) if (t.IsInstanceOfType(c) && !c.destroyed) return c;
			return null;
		}
		public T GetComponent<T>() { foreach (Component c in components) if (c is T && !c.destroyed) return (T)(object)c; return default(T); }
		public Component GetComponent(string type)
		{
			foreach (Component c in components) if (c.GetType().Name == type && !c.destroyed) return c;
			return null;
		}
		public T[] GetComponents<T>()
		{
			List<T> l = new List<T>();
			foreach (Component c in components) if (c is T && !c.destroyed) l.Add((T)(object)c);
			return l.ToArray();
		}
		public T GetComponentInChildren<T>()
		{
			T[] all = GetComponentsInChildren<T>(false);
			return all.Length > 0 ? all[0] : default(T);
		}
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> l = new List<T>();
			Collect(this, includeInactive, l);
			return l.ToArray();
		}
		static void Collect<T>(GameObject go, bool inactive, List<T> l)
		{
			if (!inactive && !go.activeInHierarchy) return;
			foreach (Component c in go.components) if (c is T && !c.destroyed) l.Add((T)(object)c);
			foreach (Transform ch in go.transform.children) Collect(ch.gameObject, inactive, l);
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour) EngineHost.Call(c, methodName, value == null ? null : new object[] { value });
		}
		public void BroadcastMessage(string methodName, object value)
		{
			foreach (MonoBehaviour m in GetComponentsInChildren<MonoBehaviour>()) EngineHost.Call(m, methodName, new object[] { value });
		}

		public static GameObject Find(string name)
		{
			string leaf = name.Contains("/") ? name.Substring(name.LastIndexOf('/') + 1) : name;
			foreach (GameObject go in EngineHost.AllObjects()) if (go.name == leaf && go.activeInHierarchy) return go;
			return null;
		}
		public static GameObject FindWithTag(string tag)
		{
			foreach (GameObject go in EngineHost.AllObjects()) if (go.tag == tag && go.activeInHierarchy) return go;
			return null;
		}

		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public GUIText guiText { get { return GetComponent<GUIText>(); } }
		public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
		public Light light { get { return GetComponent<Light>(); } }
	}

	public class Component : Object
	{
		internal GameObject gameObjectRef;
		public GameObject gameObject { get { return gameObjectRef; } }
		public Transform transform { get { return gameObjectRef.transform; } }
		public string tag { get { return gameObjectRef.tag; } set { gameObjectRef.tag = value; } }
		public override string name { get { return gameObjectRef != null ? gameObjectRef.name : base.name; } set { if (gameObjectRef != null) gameObjectRef.name = value; else base.name = value; } }
		public Component GetComponent(Type t) { return gameObjectRef.GetComponent(t); }
		public T GetComponent<T>() { return gameObjectRef.GetComponent<T>(); }
		public Component GetComponent(string type) { return gameObjectRef.GetComponent(type); }
		public T[] GetComponents<T>() { return gameObjectRef.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return gameObjectRef.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return gameObjectRef.GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return gameObjectRef.GetComponentsInChildren<T>(includeInactive); }
		public bool CompareTag(string t) { return gameObjectRef.tag == t; }
		public void SendMessage(string methodName) { gameObjectRef.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { gameObjectRef.SendMessage(methodName, value); }
		public void SendMessage(string methodName, object value, SendMessageOptions o) { gameObjectRef.SendMessage(methodName, value, o); }
		public void BroadcastMessage(string methodName, object value) { gameObjectRef.BroadcastMessage(methodName, value); }

		public Rigidbody rigidbody { get { return gameObjectRef.rigidbody; } }
		public Collider collider { get { return gameObjectRef.collider; } }
		public Renderer renderer { get { return gameObjectRef.renderer; } }
		public AudioSource audio { get { return gameObjectRef.audio; } }
		public Animation animation { get { return gameObjectRef.animation; } }
		public Camera camera { get { return gameObjectRef.camera; } }
		public GUIText guiText { get { return gameObjectRef.guiText; } }
		public ParticleEmitter particleEmitter { get { return gameObjectRef.particleEmitter; } }
		public ParticleSystem particleSystem { get { return gameObjectRef.particleSystem; } }
		public Light light { get { return gameObjectRef.light; } }
	}

	public class Behaviour : Component
	{
		internal bool enabledFlag = true;
		public bool enabled
		{
			get { return enabledFlag; }
			set
			{
				if (value == enabledFlag) return;
				enabledFlag = value;
				if (this is MonoBehaviour && gameObject != null && gameObject.activeInHierarchy && ((MonoBehaviour)this).awoken)
					EngineHost.Call(this, value ? "OnEnable" : "OnDisable", null);
			}
		}
	}

	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForFixedUpdate : YieldInstruction { }
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal string methodName;
		internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal IEnumerator routine;
		internal bool done;
		internal object waitingOn;
		internal float resumeAt;
		internal int frame;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;
		internal List<Coroutine> coroutines = new List<Coroutine>();
		public bool useGUILayout = true;

		public Coroutine StartCoroutine(IEnumerator routine) { return EngineHost.StartRoutine(this, routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			object r = EngineHost.Call(this, methodName, value == null ? null : new object[] { value });
			return r is IEnumerator ? EngineHost.StartRoutine(this, (IEnumerator)r, methodName) : null;
		}
		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine c in coroutines.ToArray()) if (c.methodName == methodName) c.done = true;
		}
		public void StopCoroutine(IEnumerator routine)
		{
			foreach (Coroutine c in coroutines.ToArray()) if (c.routine == routine) c.done = true;
		}
		public void StopCoroutine(Coroutine routine) { if (routine != null) routine.done = true; }
		public void StopAllCoroutines() { foreach (Coroutine c in coroutines.ToArray()) c.done = true; }
		public static void print(object message) { Debug.Log(message); }
	}

	public class Transform : Component, IEnumerable
	{
		internal Transform parentRef;
		internal List<Transform> children = new List<Transform>();
		Vector3 localPos = Vector3.zero;
		Quaternion localRot = Quaternion.identity;
		Vector3 localScl = Vector3.one;

		public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
		public Quaternion localRotation { get { return localRot; } set { localRot = value; } }
		public Vector3 localScale { get { return localScl; } set { localScl = value; } }
		public Transform parent
		{
			get { return parentRef; }
			set
			{
				Vector3 p = position; Quaternion r = rotation; Vector3 s = lossyScale;
				bool wasActive = gameObject.activeInHierarchy;
				if (parentRef != null) parentRef.children.Remove(this);
				parentRef = value;
				if (value != null) value.children.Add(this);
				position = p; rotation = r;
				Vector3 ps = value == null ? Vector3.one : value.lossyScale;
				localScl = new Vector3(Div(s.x, ps.x), Div(s.y, ps.y), Div(s.z, ps.z));
				bool isActive = gameObject.activeInHierarchy;
				if (wasActive && !isActive) EngineHost.Deactivate(gameObject);
				else if (!wasActive && isActive) EngineHost.Activate(gameObject);
			}
		}
		static float Div(float a, float b) { return b == 0f ? a : a / b; }
		public Transform root { get { Transform t = this; while (t.parentRef != null) t = t.parentRef; return t; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
		public Transform Find(string n)
		{
			Transform t = this;
			foreach (string part in n.Split('/'))
			{
				Transform next = null;
				foreach (Transform c in t.children) if (c.gameObject.name == part) { next = c; break; }
				if (next == null) return null;
				t = next;
			}
			return t;
		}
		public Transform FindChild(string n) { return Find(n); }

		public Vector3 lossyScale
		{
			get
			{
				Vector3 ps = parentRef == null ? Vector3.one : parentRef.lossyScale;
				return new Vector3(ps.x * localScl.x, ps.y * localScl.y, ps.z * localScl.z);
			}
		}
		public Quaternion rotation
		{
			get { return parentRef == null ? localRot : parentRef.rotation * localRot; }
			set { localRot = parentRef == null ? value : Inverse(parentRef.rotation) * value; }
		}
		public Vector3 position
		{
			get { return parentRef == null ? localPos : parentRef.TransformPoint(localPos); }
			set { localPos = parentRef == null ? value : parentRef.InverseTransformPoint(value); }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 localEulerAngles { get { return localRot.eulerAngles; } set { localRot = Quaternion.Euler(value); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 local = localPos + localRot * new Vector3(p.x * localScl.x, p.y * localScl.y, p.z * localScl.z);
			return parentRef == null ? local : parentRef.TransformPoint(local);
		}
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 inParent = parentRef == null ? p : parentRef.InverseTransformPoint(p);
			Vector3 v = Inverse(localRot) * (inParent - localPos);
			return new Vector3(Div(v.x, localScl.x), Div(v.y, localScl.y), Div(v.z, localScl.z));
		}
		public void Translate(Vector3 t) { Translate(t, Space.Self); }
		public void Translate(Vector3 t, Space relativeTo) { position += relativeTo == Space.World ? t : rotation * t; }
		public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z)); }
		public void Rotate(Vector3 euler) { Rotate(euler, Space.Self); }
		public void Rotate(Vector3 euler, Space relativeTo)
		{
			Quaternion q = Quaternion.Euler(euler);
			if (relativeTo == Space.Self) localRot = localRot * q;
			else rotation = q * rotation;
		}
		public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z)); }
		public void Rotate(float x, float y, float z, Space relativeTo) { Rotate(new Vector3(x, y, z), relativeTo); }
		public void Rotate(Vector3 axis, float angle) { Rotate(axis, angle, Space.Self); }
		public void Rotate(Vector3 axis, float angle, Space relativeTo)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			if (relativeTo == Space.Self) localRot = localRot * q; else rotation = q * rotation;
		}
		public void RotateAround(Vector3 axis, float angle) { Rotate(axis, angle, Space.World); }
		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}
		public void LookAt(Vector3 worldPosition) { Vector3 d = worldPosition - position; if (d != Vector3.zero) rotation = Quaternion.LookRotation(d); }
		public void LookAt(Transform target) { LookAt(target.position); }
		public Matrix4x4 worldToLocalMatrix { get { return Matrix4x4.WorldToLocal(this); } }

		internal static Quaternion Inverse(Quaternion q) { return new Quaternion(-q.x, -q.y, -q.z, q.w); }
	}

	// A transform's world-to-local matrix, only as the scripts use it.
	public struct Matrix4x4
	{
		Transform t;
		internal static Matrix4x4 WorldToLocal(Transform t) { Matrix4x4 m = new Matrix4x4(); m.t = t; return m; }
		public Vector3 MultiplyPoint(Vector3 p) { return t == null ? p : t.InverseTransformPoint(p); }
	}

	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
	}

	public static class Time
	{
		internal static float scaledTime, fixedTimeNow, unscaledTime, frameDelta = 1f / 60f;
		internal static bool inFixed;
		internal static int frames;
		static float scale = 1f;
		public static float fixedDeltaTime = 0.02f;
		public static float timeScale { get { return scale; } set { scale = Mathf.Max(0f, value); } }
		public static float deltaTime { get { return inFixed ? fixedDeltaTime : frameDelta * scale; } }
		public static float time { get { return inFixed ? fixedTimeNow : scaledTime; } }
		public static float realtimeSinceStartup { get { return unscaledTime; } }
		public static int frameCount { get { return frames; } }
		internal static void Reset() { scaledTime = fixedTimeNow = unscaledTime = 0f; scale = 1f; fixedDeltaTime = 0.02f; frames = 0; inFixed = false; }
	}

	public static class Debug
	{
		public static void Log(object message) { EngineHost.Output.WriteLine(message == null ? "Null" : message.ToString()); }
		public static void Log(object message, Object context) { Log(message); }
		public static void LogWarning(object message) { Log(message); }
		public static void LogWarning(object message, Object context) { Log(message); }
		public static void LogError(object message) { Log(message); }
		public static void LogError(object message, Object context) { Log(message); }
		public static void DrawLine(Vector3 a, Vector3 b) { }
		public static void DrawLine(Vector3 a, Vector3 b, Color c) { }
		public static void DrawRay(Vector3 a, Vector3 d) { }
		public static void DrawRay(Vector3 a, Vector3 d, Color c) { }
	}

	public static class PlayerPrefs
	{
		internal static Dictionary<string, object> values = new Dictionary<string, object>();
		public static bool HasKey(string key) { return values.ContainsKey(key); }
		public static void DeleteKey(string key) { values.Remove(key); }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { object v; return values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { object v; return values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { object v; return values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue; }
		public static void SetInt(string key, int value) { values[key] = value; }
		public static void SetFloat(string key, float value) { values[key] = value; }
		public static void SetString(string key, string value) { values[key] = value; }
		public static void Save() { EngineHost.SavePrefs(); }
	}

	public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer }
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public class AsyncOperation : YieldInstruction
	{
		internal bool doneFlag;
		public bool isDone { get { return doneFlag; } }
		public float progress { get { return doneFlag ? 1f : 0f; } }
	}

	public static class Application
	{
		public static string loadedLevelName { get { return EngineHost.sceneName; } }
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static NetworkReachability internetReachability { get { return EngineHost.reachability; } }
		public static void LoadLevel(string name) { EngineHost.pendingScene = name; EngineHost.pendingOp = null; }
		public static AsyncOperation LoadLevelAsync(string name)
		{
			EngineHost.pendingScene = name;
			EngineHost.pendingOp = new AsyncOperation();
			return EngineHost.pendingOp;
		}
		public static void OpenURL(string url) { EngineHost.Output.WriteLine("OpenURL: " + url); }
		public static void Quit() { EngineHost.quitRequested = true; }
	}

	// The host's handle on the stand-in engine: the object registry, the frame loop, scenes and prefs.
	public static class EngineHost
	{
		public static TextWriter Output = Console.Out;
		public static Action<string> SceneBuilder;
		public static string PrefsFile;
		public static NetworkReachability reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		internal static string sceneName = "";
		internal static string pendingScene;
		internal static AsyncOperation pendingOp;
		internal static bool quitRequested;
		public static bool QuitRequested { get { return quitRequested; } }

		static List<GameObject> objects = new List<GameObject>();
		static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static List<Coroutine> routines = new List<Coroutine>();
		internal static List<Object> pendingDestroy = new List<Object>();
		internal static List<KeyValuePair<float, Object>> timedDestroy = new List<KeyValuePair<float, Object>>();

		public static void Reset()
		{
			foreach (GameObject go in objects) { go.destroyed = true; foreach (Component c in go.components) c.destroyed = true; }
			objects.Clear(); behaviours.Clear(); routines.Clear(); pendingDestroy.Clear(); timedDestroy.Clear();
			PlayerPrefs.values.Clear();
			Time.Reset();
			Input.Reset();
			sceneName = ""; pendingScene = null; pendingOp = null; quitRequested = false;
			Physics.Reset();
		}

		internal static void Register(GameObject go) { objects.Add(go); }
		public static IEnumerable<GameObject> AllObjects()
		{
			foreach (GameObject go in objects.ToArray()) if (!go.destroyed) yield return go;
		}

		// Loads a scene by name now: destroys what is not kept, then asks the host to build it.
		public static void LoadScene(string name)
		{
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed && go.transform.parent == null && !go.keepOnLoad) DestroyNow(go);
			sceneName = name;
			Output.WriteLine("[scene] " + name);
			if (SceneBuilder != null) SceneBuilder(name);
		}

		// Runs frames: fixed steps, Update, coroutines, LateUpdate, OnGUI, end of frame.
		public static void RunFrames(int count)
		{
			for (int i = 0; i < count && !quitRequested; i++) Frame();
		}

		public static void Frame()
		{
			Time.frames++;
			Input.BeginFrame();
			Time.unscaledTime += Time.frameDelta;
			float target = Time.scaledTime + Time.frameDelta * Time.timeScale;
			RunStarts();
			while (Time.fixedDeltaTime > 0f && Time.fixedTimeNow + Time.fixedDeltaTime <= target + 1e-6f)
			{
				Time.fixedTimeNow += Time.fixedDeltaTime;
				Time.inFixed = true;
				try
				{
					Broadcast("FixedUpdate");
					Physics.Step(Time.fixedDeltaTime);
				}
				finally { Time.inFixed = false; }
				ResumeRoutines(typeof(WaitForFixedUpdate));
			}
			Time.scaledTime = target;
			RunStarts();
			Broadcast("Update");
			ResumeRoutines(null);
			Broadcast("LateUpdate");
			Broadcast("OnGUI");
			ResumeRoutines(typeof(WaitForEndOfFrame));
			for (int i = timedDestroy.Count - 1; i >= 0; i--)
				if (timedDestroy[i].Key <= Time.scaledTime) { Object.Destroy(timedDestroy[i].Value); timedDestroy.RemoveAt(i); }
			EndOfFrame();
		}

		// The end of a frame: destroys, then a requested scene load. The host calls it after the
		// device's input too, which Unity handles within a frame.
		public static void EndOfFrame()
		{
			while (pendingDestroy.Count > 0)
			{
				Object[] list = pendingDestroy.ToArray();
				pendingDestroy.Clear();
				foreach (Object o in list) DestroyNow(o);
			}
			if (pendingScene != null)
			{
				string n = pendingScene; AsyncOperation op = pendingOp;
				pendingScene = null; pendingOp = null;
				LoadScene(n);
				if (op != null) op.doneFlag = true;
			}
		}

		static bool Runs(MonoBehaviour m) { return !m.destroyed && m.enabledFlag && m.gameObject.activeInHierarchy; }

		static void RunStarts()
		{
			foreach (MonoBehaviour m in behaviours.ToArray())
				if (!m.started && m.awoken && Runs(m))
				{
					m.started = true;
					object r = Call(m, "Start", null);
					if (r is IEnumerator) StartRoutine(m, (IEnumerator)r, "Start");
				}
		}

		static void Broadcast(string message)
		{
			foreach (MonoBehaviour m in behaviours.ToArray())
				if (m.started && Runs(m) && HasMethod(m.GetType(), message)) Call(m, message, null);
		}

		internal static void Activate(GameObject go)
		{
			if (!go.activeInHierarchy) return;
			foreach (Component c in go.components.ToArray()) Wake(c);
			foreach (Transform ch in go.transform.children.ToArray()) Activate(ch.gameObject);
		}

		internal static void Wake(Component c)
		{
			MonoBehaviour m = c as MonoBehaviour;
			if (m == null || m.destroyed || !m.gameObject.activeInHierarchy) return;
			if (!m.awoken)
			{
				m.awoken = true;
				behaviours.Add(m);
				Call(m, "Awake", null);
			}
			if (m.enabledFlag && !m.destroyed && m.gameObject.activeInHierarchy) Call(m, "OnEnable", null);
		}

		internal static void Deactivate(GameObject go)
		{
			foreach (Transform ch in go.transform.children.ToArray())
				if (ch.gameObject.activeSelf) Deactivate(ch.gameObject);
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour m = c as MonoBehaviour;
				if (m == null || !m.awoken || m.destroyed) continue;
				m.StopAllCoroutines();
				if (m.enabledFlag) Call(m, "OnDisable", null);
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (ReferenceEquals(obj, null) || obj.destroyed) return;
			GameObject go = obj as GameObject;
			if (go != null)
			{
				if (go.activeInHierarchy) Deactivate(go);
				DestroyTree(go);
				if (go.transform.parentRef != null) go.transform.parentRef.children.Remove(go.transform);
				return;
			}
			Component c = (Component)obj;
			MonoBehaviour m = c as MonoBehaviour;
			if (m != null && m.awoken)
			{
				if (m.enabledFlag && m.gameObject.activeInHierarchy) Call(m, "OnDisable", null);
				m.StopAllCoroutines();
				Call(m, "OnDestroy", null);
			}
			c.destroyed = true;
			c.gameObject.components.Remove(c);
			behaviours.Remove(m);
		}

		static void DestroyTree(GameObject go)
		{
			foreach (Transform ch in go.transform.children.ToArray()) DestroyTree(ch.gameObject);
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour m = c as MonoBehaviour;
				if (m != null && m.awoken && !m.destroyed) { m.StopAllCoroutines(); Call(m, "OnDestroy", null); behaviours.Remove(m); }
				c.destroyed = true;
			}
			go.destroyed = true;
			objects.Remove(go);
		}

		// ---- messages by name, most-derived declaration, any access ----
		static Dictionary<Type, Dictionary<string, MethodInfo>> methodCache = new Dictionary<Type, Dictionary<string, MethodInfo>>();
		internal static MethodInfo FindMethod(Type t, string name)
		{
			Dictionary<string, MethodInfo> byName;
			if (!methodCache.TryGetValue(t, out byName)) { byName = new Dictionary<string, MethodInfo>(); methodCache[t] = byName; }
			MethodInfo mi;
			if (byName.TryGetValue(name, out mi)) return mi;
			for (Type x = t; x != null && x != typeof(MonoBehaviour); x = x.BaseType)
			{
				foreach (MethodInfo cand in x.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (cand.Name == name) { mi = cand; break; }
				if (mi != null) break;
			}
			byName[name] = mi;
			return mi;
		}
		static bool HasMethod(Type t, string name) { return FindMethod(t, name) != null; }

		public static object Call(Component target, string name, object[] args)
		{
			MethodInfo mi = FindMethod(target.GetType(), name);
			if (mi == null) return null;
			int n = mi.GetParameters().Length;
			object[] a = new object[n];
			for (int i = 0; i < n && args != null && i < args.Length; i++) a[i] = args[i];
			try { return mi.Invoke(target, a); }
			catch (TargetInvocationException e)
			{
				Output.WriteLine("Exception in " + target.GetType().Name + "." + name + ": " + e.InnerException);
				if (ThrowOnException) throw e.InnerException;
				return null;
			}
		}
		// Tests set this to see a script's exception as their own failure.
		public static bool ThrowOnException;

		// ---- coroutines ----
		internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			Coroutine c = new Coroutine();
			c.owner = owner; c.methodName = name; c.routine = routine;
			c.stack.Push(routine);
			owner.coroutines.Add(c);
			routines.Add(c);
			Advance(c);
			return c;
		}

		static void Advance(Coroutine c)
		{
			while (!c.done)
			{
				if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) { Finish(c); return; }
				IEnumerator top = c.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e)
				{
					Output.WriteLine("Exception in coroutine of " + c.owner.GetType().Name + ": " + e);
					if (ThrowOnException) { Finish(c); throw; }
					Finish(c); return;
				}
				if (c.done) break;
				if (!more)
				{
					c.stack.Pop();
					if (c.stack.Count == 0) { Finish(c); return; }
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator) { c.stack.Push((IEnumerator)y); continue; }
				c.waitingOn = y;
				c.frame = Time.frames;
				if (y is WaitForSeconds) c.resumeAt = Time.scaledTime + ((WaitForSeconds)y).seconds;
				return;
			}
			Finish(c);
		}

		static void Finish(Coroutine c)
		{
			c.done = true;
			c.owner.coroutines.Remove(c);
			routines.Remove(c);
		}

		static void ResumeRoutines(Type kind)
		{
			foreach (Coroutine c in routines.ToArray())
			{
				if (c.done) { Finish(c); continue; }
				object w = c.waitingOn;
				bool ready;
				if (kind == typeof(WaitForFixedUpdate)) ready = w is WaitForFixedUpdate;
				else if (kind == typeof(WaitForEndOfFrame)) ready = w is WaitForEndOfFrame;
				else if (w == null) ready = c.frame < Time.frames;
				else if (w is WaitForSeconds) ready = Time.scaledTime >= c.resumeAt - 1e-5f;
				else if (w is Coroutine) ready = ((Coroutine)w).done;
				else if (w is AsyncOperation) ready = ((AsyncOperation)w).isDone;
				else if (w is WaitForFixedUpdate || w is WaitForEndOfFrame) ready = false;
				else ready = c.frame < Time.frames;
				if (ready) { c.waitingOn = null; Advance(c); }
			}
		}

		internal static void SavePrefs()
		{
			if (PrefsFile == null) return;
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, object> kv in PlayerPrefs.values)
			{
				string kind = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
				string v = kv.Value is float ? ((float)kv.Value).ToString("R", System.Globalization.CultureInfo.InvariantCulture) : kv.Value.ToString();
				lines.Add(kind + "\t" + Escape(kv.Key) + "\t" + Escape(v));
			}
			File.WriteAllLines(PrefsFile, lines.ToArray());
		}

		public static void LoadPrefs(string file)
		{
			PrefsFile = file;
			if (!File.Exists(file)) return;
			foreach (string line in File.ReadAllLines(file))
			{
				string[] p = line.Split('\t');
				if (p.Length != 3) continue;
				string k = Unescape(p[1]), v = Unescape(p[2]);
				if (p[0] == "i") PlayerPrefs.values[k] = int.Parse(v);
				else if (p[0] == "f") PlayerPrefs.values[k] = float.Parse(v, System.Globalization.CultureInfo.InvariantCulture);
				else PlayerPrefs.values[k] = v;
			}
		}
		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n"); }
		static string Unescape(string s) { return s.Replace("\\n", "\n").Replace("\\t", "\t").Replace("\\\\", "\\"); }
	}
}
