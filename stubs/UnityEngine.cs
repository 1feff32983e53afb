// Stand-in for Unity's engine (the UnityEngine namespace), which can't run here. It is not a
// rebuilt engine: no rendering, no device, no editor. It keeps a plain scene of game objects and
// runs its frames (Engine.RunFrame) so that the scripts do their own work: transforms, messages,
// coroutines, clips, touches, IMGUI buttons, box colliders and textures read from Resources/.
using System;
using System.Buffers.Binary;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public enum WrapMode { Once, Loop, ClampForever }
	public enum FullScreenMovieControlMode { Full, Minimal, CancelOnInput, Hidden }

	/// <summary>The host's side of the engine: the scene's objects and the frame loop.</summary>
	public static class Engine
	{
		public const float step = 1f / 30;
		internal static int frame;
		internal static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<(IEnumerator routine, int frame)> coroutines = new List<(IEnumerator, int)>();

		public static IEnumerable<GameObject> Objects => objects;

		/// <summary>Empties the scene and sets the clock, input and device back as at launch.</summary>
		public static void Reset()
		{
			objects.Clear();
			coroutines.Clear();
			frame = 0;
			Time.time = 0;
			Input.touches = new Touch[0];
			Screen.width = 1024;
			Screen.height = 768;
			QualitySettings.level = 3;
			GUI.drawn.Clear();
			Application.openedURLs.Clear();
			Handheld.moviesPlayed.Clear();
		}

		/// <summary>Runs one frame: Start, Update, coroutines, clips, then OnGUI.</summary>
		public static void RunFrame()
		{
			frame++;
			// Each frame advances the clock by a fixed 1/30 s, whatever time has passed; Unity
			// measures deltaTime from real frame time.
			Time.deltaTime = step;
			foreach (var a in Active<Animation>().Where(a => !a.autoPlayed))
			{
				a.autoPlayed = true;
				a.Play();
			}
			foreach (var b in Active<MonoBehaviour>().Where(b => !b.started))
			{
				b.started = true;
				b.Call("Start");
			}
			foreach (var b in Active<MonoBehaviour>().Where(b => b.started))
				b.Call("Update");
			// Whatever a routine yields, it resumes on the next frame, because only the frame it
			// was started in is kept. Unity waits as a yielded instruction such as WaitForSeconds
			// asks.
			foreach (var c in coroutines.Where(c => c.frame < frame).ToList())
				if (!Guard(() => c.routine.MoveNext()))
					coroutines.Remove(c);
			foreach (var a in Active<Animation>())
				a.Step(step);
			GUI.drawn.Clear();
			GUI.clickUsed = false;
			// OnGUI runs once a frame here; Unity calls it once for each GUI event, layout and
			// repaint included, so it often runs several times.
			foreach (var b in Active<MonoBehaviour>())
				b.Call("OnGUI");
			Time.time += step;
		}

		internal static List<T> Active<T>() =>
			objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToList();

		internal static void StartCoroutine(IEnumerator routine)
		{
			if (Guard(routine.MoveNext))
				coroutines.Add((routine, frame));
		}

		// A script's exception is logged and the frame goes on, as in Unity.
		internal static bool Guard(Func<bool> action)
		{
			try { return action(); }
			catch (Exception e)
			{
				Debug.LogError(e is TargetInvocationException t ? t.InnerException : e);
				return false;
			}
		}
	}

	public class Object
	{
		public string name;

		/// <summary>
		/// Only a component is removed, and at once; a GameObject passed here stays in the scene.
		/// Unity destroys either, after the current frame's update.
		/// </summary>
		public static void Destroy(Object obj)
		{
			if (obj is Component c && c.gameObject.components.Remove(c))
				c.destroyed = true;
		}
	}

	public class GameObject : Object
	{
		public int layer;
		public bool activeSelf = true;
		public readonly Transform transform;
		internal readonly List<Component> components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public GameObject gameObject => this;
		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		public Renderer renderer => GetComponent<Renderer>();
		public Animation animation => GetComponent<Animation>();
		public Collider collider => GetComponent<Collider>();
		public Camera camera => GetComponent<Camera>();

		public T AddComponent<T>() where T : Component, new()
		{
			var c = new T { gameObject = this };
			components.Add(c);
			return c;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
		public T[] GetComponents<T>() => components.OfType<T>().ToArray();

		public T[] GetComponentsInChildren<T>() =>
			Tree().Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToArray();

		IEnumerable<GameObject> Tree() => new[] { this }.Concat(transform.children.SelectMany(c => c.gameObject.Tree()));

		public void SetActiveRecursively(bool state)
		{
			foreach (var o in Tree())
				o.activeSelf = state;
		}

		/// <summary>
		/// Matches the name only; Unity also takes a path such as "Parent/Child".
		/// </summary>
		public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);

		/// <summary>Calls the method on each behaviour of this object; a coroutine is started.</summary>
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool received = false;
			foreach (var b in GetComponents<MonoBehaviour>())
				received |= b.Call(methodName, value);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver on " + name);
		}

		public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);
	}

	public class Component : Object
	{
		internal bool destroyed;
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public Renderer renderer => gameObject.renderer;
		public Animation animation => gameObject.animation;
		public Collider collider => gameObject.collider;
		public Camera camera => gameObject.camera;
	}

	public class MonoBehaviour : Component
	{
		internal bool started;

		/// <summary>
		/// Returns nothing here, whereas Unity's returns a Coroutine.
		/// </summary>
		public void StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(routine);

		internal bool Call(string methodName, object value = null)
		{
			var method = GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
				.FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length <= (value == null ? 0 : 1));
			if (method == null || destroyed)
				return false;
			Engine.Guard(() =>
			{
				var result = method.Invoke(this, method.GetParameters().Length == 1 ? new[] { value } : null);
				if (result is IEnumerator routine)
					StartCoroutine(routine);
				return true;
			});
			return true;
		}
	}

	public class Transform : Component, IEnumerable
	{
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		/// <summary>Setting the parent keeps the world position, rotation and scale.</summary>
		public Transform parent
		{
			get => parentTransform;
			set
			{
				Vector3 p = position, s = lossyScale;
				Quaternion r = rotation;
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
				position = p;
				rotation = r;
				Vector3 ps = value == null ? Vector3.one : value.lossyScale;
				localScale = new Vector3(s.x / ps.x, s.y / ps.y, s.z / ps.z);
			}
		}

		public int childCount => children.Count;
		public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

		public Matrix4x4 localToWorldMatrix
		{
			get
			{
				var m = Matrix4x4.TRS(localPosition, localRotation, localScale);
				return parent == null ? m : parent.localToWorldMatrix * m;
			}
		}

		public Matrix4x4 worldToLocalMatrix
		{
			get
			{
				var m = Matrix4x4.InverseTRS(localPosition, localRotation, localScale);
				return parent == null ? m : m * parent.worldToLocalMatrix;
			}
		}

		public Vector3 position
		{
			get => localToWorldMatrix.MultiplyPoint(Vector3.zero);
			set => localPosition = parent == null ? value : parent.worldToLocalMatrix.MultiplyPoint(value);
		}

		public Quaternion rotation
		{
			get => parent == null ? localRotation : parent.rotation * localRotation;
			set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
		}

		public Vector3 lossyScale => parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale);

		public Vector3 localEulerAngles => localRotation.eulerAngles;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material[] sharedMaterials = new Material[0];
		bool instanced;

		/// <summary>The first read gives this renderer its own copies of its materials.</summary>
		public Material[] materials
		{
			get
			{
				if (!instanced)
					sharedMaterials = sharedMaterials.Select(m => new Material(m)).ToArray();
				instanced = true;
				return sharedMaterials;
			}
		}

		public Material material => materials[0];
		public Material sharedMaterial => sharedMaterials[0];
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	public class Camera : Component
	{
		/// <summary>Orthographic along +z, a world unit a pixel, the screen's centre on the axis.</summary>
		public Ray ScreenPointToRay(Vector3 position) =>
			new Ray(transform.position + new Vector3(position.x - Screen.width / 2f, position.y - Screen.height / 2f, 0), new Vector3(0, 0, 1));
	}

	public class AnimationState
	{
		public string name;
		public float length, speed = 1, time;
		public WrapMode wrapMode;
		public bool enabled;

		public float normalizedTime
		{
			get => time / length;
			set => time = value * length;
		}
	}

	public class Animation : Component, IEnumerable
	{
		readonly List<AnimationState> states = new List<AnimationState>();
		internal bool autoPlayed;

		public IEnumerator GetEnumerator() => states.GetEnumerator();

		public AnimationState this[string name] => states.Find(s => s.name == name);
		public bool isPlaying => states.Exists(s => s.enabled);

		public AnimationState AddClip(string name, float length, WrapMode wrapMode = WrapMode.Once)
		{
			var state = new AnimationState { name = name, length = length, wrapMode = wrapMode };
			states.Add(state);
			return state;
		}

		public void Play()
		{
			if (states.Count > 0)
				Play(states[0].name);
		}

		public void Play(string animation)
		{
			foreach (var s in states.Where(s => s.name != animation))
				Stop(s);
			this[animation].enabled = true;
		}

		public void Stop() => states.ForEach(Stop);
		public void Rewind() => states.ForEach(s => s.time = 0);

		static void Stop(AnimationState s)
		{
			s.enabled = false;
			s.time = 0;
		}

		internal void Step(float deltaTime)
		{
			foreach (var s in states.Where(s => s.enabled))
			{
				s.time += s.speed * deltaTime;
				if (s.wrapMode == WrapMode.Once && (s.time > s.length || s.time < 0))
					Stop(s);
			}
		}
	}

	public class Shader : Object { }

	public class Texture2D : Object
	{
		public int width, height;
		internal bool released;

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}
	}

	public class Material : Object
	{
		public Shader shader;
		public Texture2D mainTexture;
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

		public Material(Shader shader) { this.shader = shader; }

		public Material(Material source)
		{
			name = source.name;
			shader = source.shader;
			mainTexture = source.mainTexture;
			colors = new Dictionary<string, Color>(source.colors);
		}

		public Color color
		{
			get => colors.TryGetValue("_Color", out var c) ? c : Color.white;
			set => colors["_Color"] = value;
		}

		public void SetColor(string propertyName, Color value) => colors[propertyName] = value;
	}

	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static float Distance(Vector2 a, Vector2 b) => MathF.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y));
		public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
		public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero => new Vector3(0, 0, 0);
		public static Vector3 one => new Vector3(1, 1, 1);
		public float this[int i] => i == 0 ? x : i == 1 ? y : z;
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
		internal static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
		internal static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
		public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:0.###}, {1:0.###}, {2:0.###})", x, y, z);
	}

	public struct Quaternion
	{
		public float x, y, z, w;
		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public static Quaternion identity => new Quaternion(0, 0, 0, 1);

		/// <summary>Rotates about z, then x, then y, as Unity does.</summary>
		public static Quaternion Euler(float x, float y, float z) => Axis(new Vector3(0, 1, 0), y) * Axis(new Vector3(1, 0, 0), x) * Axis(new Vector3(0, 0, 1), z);

		static Quaternion Axis(Vector3 axis, float degrees)
		{
			float half = degrees * MathF.PI / 360, s = MathF.Sin(half);
			return new Quaternion(axis.x * s, axis.y * s, axis.z * s, MathF.Cos(half));
		}

		public static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);

		public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
			a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
			a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
			a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
			a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			var u = new Vector3(q.x, q.y, q.z);
			var t = Vector3.Cross(u, v) * 2;
			return v + t * q.w + Vector3.Cross(u, t);
		}

		/// <summary>Angles in degrees, 0 to 360, in Unity's order.</summary>
		public Vector3 eulerAngles => new Vector3(
			Degrees(MathF.Asin(Math.Clamp(-2 * (y * z - w * x), -1, 1))),
			Degrees(MathF.Atan2(2 * (x * z + w * y), 1 - 2 * (x * x + y * y))),
			Degrees(MathF.Atan2(2 * (x * y + w * z), 1 - 2 * (x * x + z * z))));

		static float Degrees(float radians)
		{
			float d = radians * 180 / MathF.PI % 360;
			return d < 0 ? d + 360 : d;
		}
	}

	/// <summary>An affine matrix; its three upper rows are kept.</summary>
	public struct Matrix4x4
	{
		readonly float[] m;
		Matrix4x4(float[] m) { this.m = m; }

		public Vector3 MultiplyPoint(Vector3 p) => MultiplyVector(p) + new Vector3(m[3], m[7], m[11]);

		internal Vector3 MultiplyVector(Vector3 v) => new Vector3(
			m[0] * v.x + m[1] * v.y + m[2] * v.z, m[4] * v.x + m[5] * v.y + m[6] * v.z, m[8] * v.x + m[9] * v.y + m[10] * v.z);

		public static Matrix4x4 operator *(Matrix4x4 a, Matrix4x4 b)
		{
			var r = new float[12];
			for (int i = 0; i < 3; i++)
				for (int j = 0; j < 4; j++)
					r[i * 4 + j] = a.m[i * 4] * b.m[j] + a.m[i * 4 + 1] * b.m[4 + j] + a.m[i * 4 + 2] * b.m[8 + j] + (j == 3 ? a.m[i * 4 + 3] : 0);
			return new Matrix4x4(r);
		}

		internal static Matrix4x4 TRS(Vector3 t, Quaternion r, Vector3 s)
		{
			Vector3 a = r * new Vector3(s.x, 0, 0), b = r * new Vector3(0, s.y, 0), c = r * new Vector3(0, 0, s.z);
			return new Matrix4x4(new[] { a.x, b.x, c.x, t.x, a.y, b.y, c.y, t.y, a.z, b.z, c.z, t.z });
		}

		internal static Matrix4x4 InverseTRS(Vector3 t, Quaternion r, Vector3 s)
		{
			Vector3 a = r * new Vector3(1 / s.x, 0, 0), b = r * new Vector3(0, 1 / s.y, 0), c = r * new Vector3(0, 0, 1 / s.z);
			return new Matrix4x4(new[] { a.x, a.y, a.z, -Vector3.Dot(a, t), b.x, b.y, b.z, -Vector3.Dot(b, t), c.x, c.y, c.z, -Vector3.Dot(c, t) });
		}
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color black => new Color(0, 0, 0);
		public static Color white => new Color(1, 1, 1);
		public override string ToString() => string.Format(CultureInfo.InvariantCulture, "RGBA({0:0.##}, {1:0.##}, {2:0.##}, {3:0.##})", r, g, b, a);
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
		internal bool Contains(float px, float py) => px >= x && px < x + width && py >= y && py < y + height;
		public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:0.#}, {1:0.#}, {2:0.#}, {3:0.#})", x, y, width, height);
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public Collider collider;
		public Transform transform => collider.transform;
	}

	public static class Physics
	{
		/// <summary>Colliders are unit boxes in their object's space; the nearest one is hit.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance = Mathf.Infinity, int layerMask = ~0)
		{
			hitInfo = new RaycastHit();
			foreach (var c in Engine.Active<Collider>().Where(c => c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0))
			{
				var m = c.transform.worldToLocalMatrix;
				Vector3 o = m.MultiplyPoint(ray.origin), d = m.MultiplyVector(ray.direction);
				float near = 0, far = distance;
				for (int k = 0; k < 3; k++)
				{
					if (Math.Abs(d[k]) < 1e-9f)
					{
						if (Math.Abs(o[k]) > 0.5f)
							far = -1;
						continue;
					}
					float t1 = (-0.5f - o[k]) / d[k], t2 = (0.5f - o[k]) / d[k];
					near = Math.Max(near, Math.Min(t1, t2));
					far = Math.Min(far, Math.Max(t1, t2));
				}
				if (near <= far)
				{
					distance = near;
					hitInfo = new RaycastHit { point = ray.origin + ray.direction * near, collider = c };
				}
			}
			return hitInfo.collider != null;
		}
	}

	public static class Mathf
	{
		public const float Infinity = float.PositiveInfinity;
		public static float Sqrt(float f) => MathF.Sqrt(f);
		public static float Floor(float f) => MathF.Floor(f);
	}

	public static class Time
	{
		public static float time, deltaTime = Engine.step;
	}

	public static class Screen
	{
		public static int width = 1024, height = 768;
	}

	public struct Touch
	{
		public Vector2 position, deltaPosition;
		public TouchPhase phase;
	}

	/// <summary>The touches of the frame, as the host sets them.</summary>
	public static class Input
	{
		public static Touch[] touches = new Touch[0];
		public static int touchCount => touches.Length;
		public static Touch GetTouch(int index) => touches[index];
	}

	public class GUIStyle
	{
		/// <summary>
		/// Any name gives a blank style here; Unity looks the name up in the current skin.
		/// </summary>
		public static implicit operator GUIStyle(string name) => new GUIStyle();
	}

	public static class GUI
	{
		/// <summary>What was drawn in the frame, for the host to show.</summary>
		public static readonly List<(string texture, Rect rect)> drawn = new List<(string, Rect)>();
		internal static bool clickUsed;

		public static void DrawTexture(Rect position, Texture2D image)
		{
			if (image != null && !image.released)
				drawn.Add((image.name, position));
		}

		/// <summary>True in the frame in which a single touch ends inside; the first button takes it.</summary>
		public static bool Button(Rect position, string text, GUIStyle style)
		{
			if (clickUsed || Input.touchCount != 1 || Input.GetTouch(0).phase != TouchPhase.Ended)
				return false;
			var p = Input.GetTouch(0).position;
			return clickUsed = position.Contains(p.x, Screen.height - p.y);
		}
	}

	public static class Resources
	{
		/// <summary>Reads Resources/path.png beside the program; width and height come from the file.</summary>
		public static Object Load(string path, Type systemTypeInstance)
		{
			var file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".png");
			if (!File.Exists(file))
				return null;
			var png = File.ReadAllBytes(file);
			return new Texture2D(BinaryPrimitives.ReadInt32BigEndian(png.AsSpan(16)), BinaryPrimitives.ReadInt32BigEndian(png.AsSpan(20))) { name = path };
		}

		public static void UnloadAsset(Object assetToUnload)
		{
			if (assetToUnload is Texture2D texture)
				texture.released = true;
		}
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
		public static void LogError(object message) => Console.WriteLine("Error: " + message);
	}

	/// <summary>Device stand-in: prints and records the address it would open.</summary>
	public static class Application
	{
		public static readonly List<string> openedURLs = new List<string>();

		public static void OpenURL(string url)
		{
			Console.WriteLine("OpenURL " + url);
			openedURLs.Add(url);
		}
	}

	/// <summary>Device stand-in: prints and records the movie it would play.</summary>
	public static class Handheld
	{
		public static readonly List<string> moviesPlayed = new List<string>();

		public static void PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode)
		{
			Console.WriteLine("PlayFullScreenMovie " + path);
			moviesPlayed.Add(path);
		}
	}

	public static class QualitySettings
	{
		internal static int level = 3;
		public static int GetQualityLevel() => level;
		/// <summary>
		/// The second argument is ignored.
		/// </summary>
		public static void SetQualityLevel(int index, bool applyExpensiveChanges) => level = index;
	}
}
