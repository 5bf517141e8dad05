// Stand-in for UnityEngine's cameras, audio, animation, particles, rendering, GUI, input and screen,
// written for this project's scripts: plain components that keep the state the scripts set and
// read (isPlaying, clip names, colours, volumes) and render and play nothing. Not Unity's code.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public bool orthographic;
		public float orthographicSize = 5f;
		public float depth;
		public float aspect { get { return (float)Screen.width / Screen.height; } }
		public static Camera main
		{
			get
			{
				foreach (GameObject go in EngineHost.AllObjects())
					if (go.tag == "MainCamera" && go.activeInHierarchy)
					{
						Camera c = go.GetComponent<Camera>();
						if (c != null && c.enabled) return c;
					}
				return null;
			}
		}
		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 l = Transform.Inverse(transform.rotation) * (p - transform.position);
			if (orthographic)
				return new Vector3(0.5f + l.x / (2f * orthographicSize * aspect), 0.5f + l.y / (2f * orthographicSize), l.z);
			float t = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			float z = Mathf.Abs(l.z) < 1e-6f ? 1e-6f : l.z;
			return new Vector3(0.5f + l.x / (2f * z * t * aspect), 0.5f + l.y / (2f * z * t), l.z);
		}
		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			Vector3 l;
			if (orthographic) l = new Vector3((v.x - 0.5f) * 2f * orthographicSize * aspect, (v.y - 0.5f) * 2f * orthographicSize, v.z);
			else
			{
				float t = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
				l = new Vector3((v.x - 0.5f) * 2f * v.z * t * aspect, (v.y - 0.5f) * 2f * v.z * t, v.z);
			}
			return transform.position + transform.rotation * l;
		}
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 v = WorldToViewportPoint(p);
			return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
		}
		public Vector3 ScreenToWorldPoint(Vector3 s) { return ViewportToWorldPoint(new Vector3(s.x / Screen.width, s.y / Screen.height, s.z)); }
	}

	public class AudioClip : Object
	{
		public float length { get { return 1f; } }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		public bool playOnAwake = true;
		public float time;
		public float minDistance = 1f, maxDistance = 500f;
		public AudioRolloffMode rolloffMode;
		bool playing;
		public bool isPlaying { get { return playing; } }
		public void Play() { playing = clip != null; time = 0f; }
		public void Play(ulong delay) { Play(); }
		public void Stop() { playing = false; }
		public void Pause() { playing = false; }
		public void PlayOneShot(AudioClip c) { }
		public void PlayOneShot(AudioClip c, float volumeScale) { }
		public static void PlayClipAtPoint(AudioClip c, Vector3 position) { }
		public static void PlayClipAtPoint(AudioClip c, Vector3 position, float volume) { }
	}
	public enum AudioRolloffMode { Logarithmic, Linear, Custom }

	public class AudioListener : Behaviour
	{
		public static float volume = 1f;
		public static bool pause;
	}

	public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

	public class AnimationState
	{
		public string name;
		public float speed = 1f;
		public float time;
		public float length = 1f;
		public bool enabled;
		public WrapMode wrapMode;
	}

	public class AnimationClip : Object
	{
		public float length = 1f;
		public WrapMode wrapMode;
	}

	public class Animation : Behaviour
	{
		Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		string current;
		public AnimationClip clip;
		public WrapMode wrapMode;
		public AnimationState this[string name]
		{
			get
			{
				AnimationState s;
				if (!states.TryGetValue(name, out s)) { s = new AnimationState(); s.name = name; states[name] = s; }
				return s;
			}
		}
		float started;
		// a clip set to play once stops after its length (at its speed); others play until stopped
		public bool isPlaying { get { return current != null && !Ended(); } }
		bool Ended()
		{
			AnimationState s = this[current];
			return s.wrapMode == WrapMode.Once && (Time.time - started) * Mathf.Abs(s.speed) >= s.length;
		}
		public bool Play() { return Play(current ?? "default"); }
		public bool Play(string name) { current = name; started = Time.time; this[name].time = 0f; this[name].enabled = true; return true; }
		public bool Play(string name, PlayMode mode) { return Play(name); }
		public bool Play(PlayMode mode) { return Play(); }
		public void CrossFade(string name) { Play(name); }
		public void CrossFade(string name, float fadeLength) { Play(name); }
		public void CrossFade(string name, float fadeLength, PlayMode mode) { Play(name); }
		public void Stop() { current = null; }
		public void Stop(string name) { if (current == name) current = null; }
	}

	public struct AnimatorStateInfo
	{
		internal int hash;
		public int nameHash { get { return hash; } }
	}

	public class Animator : Behaviour
	{
		int state;
		Dictionary<string, float> floats = new Dictionary<string, float>();
		public float speed = 1f;
		public static int StringToHash(string name)
		{
			unchecked { int h = 17; foreach (char c in name) h = h * 31 + c; return h; }
		}
		public void Play(string stateName) { state = StringToHash(stateName); }
		public void Play(string stateName, int layer) { Play(stateName); }
		public void Play(int stateNameHash) { state = stateNameHash; }
		public void Play(int stateNameHash, int layer) { state = stateNameHash; }
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) { AnimatorStateInfo i = new AnimatorStateInfo(); i.hash = state; return i; }
		public void SetFloat(string name, float value) { floats[name] = value; }
		public float GetFloat(string name) { float v; return floats.TryGetValue(name, out v) ? v : 0f; }
	}

	public class ParticleSystem : Component
	{
		public struct Particle
		{
			public Vector3 position;
			public Vector3 velocity;
			public float lifetime;
			public Color color;
		}
		bool playing;
		int count;
		public bool enableEmission = true;
		public bool loop = true;
		public bool isPlaying { get { return playing; } }
		public int particleCount { get { return count; } }
		public void Play() { playing = true; }
		public void Play(bool withChildren) { playing = true; }
		public void Stop() { playing = false; }
		public void Stop(bool withChildren) { playing = false; }
		public void Pause() { playing = false; }
		public void Clear() { count = 0; }
		public void Emit(int n) { count += n; }
		public void Simulate(float t) { }
		public int GetParticles(Particle[] particles) { return Math.Min(count, particles.Length); }
		public void SetParticles(Particle[] particles, int size) { count = size; }
	}

	public class ParticleEmitter : Component
	{
		public bool emit = true;
		public bool enabled = true;
		public Vector3 localVelocity, worldVelocity;
		int count;
		public int particleCount { get { return count; } }
		public void Emit() { count++; }
		public void Emit(int n) { count += n; }
		public void ClearParticles() { count = 0; }
		public void Simulate(float t) { }
	}

	public class Texture : Object
	{
		public int width = 1, height = 1;
	}
	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class Shader : Object
	{
		public static Shader Find(string name) { Shader s = new Shader(); s.name = name; return s; }
	}

	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;
		public Vector2 mainTextureOffset;
		public Shader shader;
		public Material() { }
		public Material(Material source) { color = source.color; mainTexture = source.mainTexture; shader = source.shader; name = source.name; colors = new Dictionary<string, Color>(source.colors); }
		public void SetTextureOffset(string propertyName, Vector2 offset) { if (propertyName == "_MainTex") mainTextureOffset = offset; }
		Dictionary<string, Color> colors = new Dictionary<string, Color>();
		public void SetColor(string propertyName, Color c) { if (propertyName == "_Color") color = c; colors[propertyName] = c; }
		public Color GetColor(string propertyName) { Color c; colors.TryGetValue(propertyName, out c); return propertyName == "_Color" ? color : c; }
	}

	public class Renderer : Component
	{
		Material mat;
		public bool enabled = true;
		public bool castShadows, receiveShadows;
		public Material material { get { if (mat == null) mat = new Material(); return mat; } set { mat = value; } }
		public Material sharedMaterial { get { return material; } set { mat = value; } }
		public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
	}

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
		public Color[] colors = new Color[0];
		public int[] triangles = new int[0];
		public void RecalculateBounds() { }
		public void Clear() { vertices = new Vector3[0]; uv = new Vector2[0]; colors = new Color[0]; triangles = new int[0]; }
	}

	public class MeshFilter : Component
	{
		Mesh m;
		public Mesh mesh { get { if (m == null) m = new Mesh(); return m; } set { m = value; } }
		public Mesh sharedMesh { get { return mesh; } set { m = value; } }
	}

	public class Light : Behaviour
	{
		public Color color = Color.white;
		public float range = 10f;
	}


	public class GUIElement : Behaviour { }
	public class GUIText : GUIElement
	{
		public string text = "";
		public Material material = new Material();
	}

	public static class GUI
	{
		public static Color color = Color.white;
		public static bool Button(Rect position, string text) { return false; }
	}

	public enum KeyCode { None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32, Menu = 319 }

	public static class Input
	{
		static HashSet<KeyCode> down = new HashSet<KeyCode>();
		static HashSet<KeyCode> nextDown = new HashSet<KeyCode>();
		public static Vector3 acceleration = Vector3.zero;
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		// The host presses a key: it is down for the next frame only.
		public static void PressKeyForNextFrame(KeyCode key) { nextDown.Add(key); }
		internal static void BeginFrame() { down = nextDown; nextDown = new HashSet<KeyCode>(); }
		internal static void Reset() { down.Clear(); nextDown.Clear(); acceleration = Vector3.zero; }
	}

	public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation, Landscape = 3 }

	public static class Screen
	{
		public static int width { get { return 960; } }
		public static int height { get { return 640; } }
		public static ScreenOrientation orientation = ScreenOrientation.LandscapeLeft;
		public static bool autorotateToPortrait, autorotateToPortraitUpsideDown, autorotateToLandscapeLeft = true, autorotateToLandscapeRight = true;
	}
}
