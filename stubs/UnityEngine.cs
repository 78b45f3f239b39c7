// Stand-in for the UnityEngine surface that the game's scripts call: it is not Unity and draws
// nothing. Engine, Input's fields, Resources.assets and Application.levelToLoad are the least
// that the start needs to build levels, run the frames and feed clicks and keys.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class Object
	{
		public virtual string name { get; set; }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			// The clone is then made active even when the original is inactive, unlike Unity,
			// where an instantiated copy keeps the original's active state.
			GameObject copy = ((GameObject)original).Copy(null);
			copy.SetActive(true);
			copy.transform.position = position;
			copy.transform.localRotation = rotation;
			return copy;
		}

		/// <summary>
		/// Takes only components and removes them at once, unlike Unity, which also destroys
		/// GameObjects and delays destruction until the end of the current frame.
		/// </summary>
		public static void Destroy(Object component)
		{
			((Component)component).gameObject.components.Remove((Component)component);
		}
	}

	public class GameObject : Object
	{
		public List<Component> components = new List<Component>();
		public Transform transform;
		bool activeSelf = true;

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public bool active { get { return activeSelf; } }

		public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		public AudioSource audio { get { return GetComponent<AudioSource>(); } }

		public static GameObject Find(string name)
		{
			return Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
		}

		public void SetActive(bool value)
		{
			activeSelf = value;
		}

		public void SetActiveRecursively(bool value)
		{
			SetActive(value);
			foreach (Transform child in transform.children)
			{
				child.gameObject.SetActiveRecursively(value);
			}
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public T GetComponent<T>() where T : Component
		{
			return GetComponents<T>().FirstOrDefault();
		}

		public T[] GetComponents<T>() where T : Component
		{
			return components.OfType<T>().ToArray();
		}

		public Component GetComponent(Type type)
		{
			return components.FirstOrDefault(type.IsInstanceOfType);
		}

		public Component GetComponent(string type)
		{
			return components.FirstOrDefault(c => c.GetType().Name == type);
		}

		public void SendMessage(string methodName, object value)
		{
			foreach (MonoBehaviour script in GetComponents<MonoBehaviour>())
			{
				script.Call(methodName, value);
			}
		}

		/// <summary>
		/// The options are ignored, so a message nobody receives passes silently, unlike Unity,
		/// which reports an error for RequireReceiver.
		/// </summary>
		public void SendMessage(string methodName, SendMessageOptions options)
		{
			SendMessage(methodName, null);
		}

		public void SendMessageUpwards(string methodName, SendMessageOptions options)
		{
			SendMessage(methodName, null);
			if (transform.parent != null)
			{
				transform.parent.gameObject.SendMessageUpwards(methodName, options);
			}
		}

		internal GameObject Copy(Transform parent)
		{
			GameObject copy = new GameObject(name);
			copy.activeSelf = activeSelf;
			copy.transform.parent = parent;
			copy.transform.localPosition = transform.localPosition;
			copy.transform.localRotation = transform.localRotation;
			foreach (Component component in components.Where(c => c != transform))
			{
				Component clone = component.Clone();
				clone.gameObject = copy;
				copy.components.Add(clone);
			}
			foreach (Transform child in transform.children)
			{
				child.gameObject.Copy(copy.transform);
			}
			return copy;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;

		public Transform transform { get { return gameObject.transform; } }

		public Renderer renderer { get { return gameObject.renderer; } }

		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		internal Component Clone()
		{
			return (Component)MemberwiseClone();
		}
	}

	public class Transform : Component
	{
		public Vector3 localPosition;
		public Quaternion localRotation;
		public List<Transform> children = new List<Transform>();
		Transform parentTransform;

		public Vector3 position
		{
			// World position here is the sum of local positions; unlike Unity, parent rotation and
			// scale are not applied.
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
		}

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 world = position;
				if (parentTransform != null)
				{
					parentTransform.children.Remove(this);
				}
				parentTransform = value;
				if (value != null)
				{
					value.children.Add(this);
				}
				position = world;
			}
		}
	}

	public class MonoBehaviour : Component
	{
		internal bool awoken;
		internal bool started;

		public void StartCoroutine(IEnumerator routine)
		{
			Engine.Resume(this, routine);
		}

		internal void Call(string methodName, object value)
		{
			MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method == null)
			{
				return;
			}
			try
			{
				IEnumerator routine = method.Invoke(this, method.GetParameters().Length == 0 ? null : new object[] { value }) as IEnumerator;
				if (routine != null)
				{
					StartCoroutine(routine);
				}
			}
			catch (Exception e)
			{
				Console.Error.WriteLine(e.InnerException ?? e);
			}
		}
	}

	public class Renderer : Component
	{
		internal Material shown;
		Renderer owner;

		public Material material
		{
			get
			{
				if (owner != this)
				{
					shown = new Material(shown);
					owner = this;
				}
				return shown;
			}
			set
			{
				shown = value;
				owner = this;
			}
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class Material : Object
	{
		public Texture mainTexture;
		public Color color;
		public int renderQueue;

		public Material(Material source = null)
		{
			if (source != null)
			{
				name = source.name;
				mainTexture = source.mainTexture;
				color = source.color;
				renderQueue = source.renderQueue;
			}
		}
	}

	public class Texture : Object
	{
	}

	public class Texture2D : Texture
	{
	}

	public class AudioClip : Object
	{
	}

	public class TextMesh : Component
	{
		public string text;
	}

	public class BoxCollider : Component
	{
		public Vector3 size = new Vector3(1, 1, 1);
	}

	public class AudioSource : Component
	{
		public float volume = 1;

		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			// Prints the clip name instead of playing it, and volumeScale is ignored.
			Console.WriteLine("sound " + clip.name);
		}
	}

	public class AudioLowPassFilter : Component
	{
		public float cutoffFrequency = 5000;
	}

	public class Camera : Component
	{
		/// <summary>
		/// The first made object that has a Camera, unlike Unity, which picks the enabled camera
		/// tagged MainCamera.
		/// </summary>
		public static Camera main { get { return Engine.objects.Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null); } }

		// An orthographic camera looking along +z: screen x,y are world x,y.
		public Ray ScreenPointToRay(Vector3 point)
		{
			return new Ray { origin = new Vector3(point.x, point.y, transform.position.z) };
		}
	}

	public struct Ray
	{
		public Vector3 origin;
	}

	public struct RaycastHit
	{
		public Transform transform;
	}

	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
		{
			hit = new RaycastHit();
			float nearest = maxDistance;
			foreach (GameObject o in Engine.objects)
			{
				BoxCollider box = o.GetComponent<BoxCollider>();
				Vector3 at = o.transform.position;
				float distance = at.z - ray.origin.z;
				if (box == null || !o.activeInHierarchy || Math.Abs(at.x - ray.origin.x) > box.size.x / 2 || Math.Abs(at.y - ray.origin.y) > box.size.y / 2
					|| distance < 0 || distance > nearest || (hit.transform != null && distance == nearest))
				{
					continue;
				}
				nearest = distance;
				hit.transform = o.transform;
			}
			return hit.transform != null;
		}
	}

	public static class Input
	{
		public static bool mouseDown;
		public static string key;
		public static Vector3 mousePosition;

		public static bool GetMouseButtonDown(int button)
		{
			return button == 0 && mouseDown;
		}

		public static bool GetKeyDown(string name)
		{
			return name == key;
		}
	}

	public static class Time
	{
		/// <summary>
		/// Fixed for every frame, unlike Unity, where deltaTime is the measured length of the last
		/// frame; realtimeSinceStartup advances by this game time, not by the real clock.
		/// </summary>
		public static float deltaTime = 1f / 30;
		public static float realtimeSinceStartup;
	}

	public static class Random
	{
		static System.Random dice = new System.Random();

		public static float value { get { return (float)dice.NextDouble(); } }

		public static float Range(float min, float max)
		{
			return min + value * (max - min);
		}

		public static int Range(int min, int max)
		{
			return dice.Next(min, max);
		}
	}

	public static class Mathf
	{
		public static float Floor(float f)
		{
			return (float)Math.Floor(f);
		}

		public static int FloorToInt(float f)
		{
			return (int)Math.Floor(f);
		}
	}

	public static class Resources
	{
		public static Dictionary<string, Object> assets = new Dictionary<string, Object>();

		// What the start registered under the path, else a blank placeholder named after it.
		public static Object Load(string path)
		{
			// Unity returns null for a path with no asset; here a placeholder is made and kept, so
			// later loads of the same path return the same object.
			if (!assets.ContainsKey(path))
			{
				assets[path] = path.StartsWith("Audio/") ? new AudioClip() : new Texture2D();
				assets[path].name = path.Substring(path.LastIndexOf('/') + 1);
			}
			return assets[path];
		}
	}

	public static class Application
	{
		public static int levelToLoad = -1;

		public static void LoadLevel(int index)
		{
			levelToLoad = index;
		}
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 operator +(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator -(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		}

		public static Vector3 operator *(Vector3 a, float d)
		{
			return new Vector3(a.x * d, a.y * d, a.z * d);
		}

		public override string ToString()
		{
			return string.Format("({0:0.##}, {1:0.##}, {2:0.##})", x, y, z);
		}
	}

	public struct Vector2
	{
		public float x, y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		public static implicit operator Vector3(Vector2 v)
		{
			return new Vector3(v.x, v.y, 0);
		}
	}

	public struct Quaternion
	{
		public Vector3 eulerAngles;

		public static Quaternion Euler(float x, float y, float z)
		{
			return new Quaternion { eulerAngles = new Vector3(x, y, z) };
		}
	}

	public struct Color
	{
		public float r, g, b, a;

		public static Color black { get { return new Color { a = 1 }; } }
	}

	public class WaitForSeconds
	{
		public float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	// Not Unity's: the loaded level and its frame loop, for the start to drive.
	public static class Engine
	{
		public static List<GameObject> objects = new List<GameObject>();
		public static Action<int> build;
		static List<Routine> routines = new List<Routine>();
		static int frame;

		class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator steps;
			public int frame;
			public float wake;
		}

		public static void Load(int level)
		{
			objects.Clear();
			routines.Clear();
			build(level);
		}

		public static void Frame()
		{
			frame++;
			Time.realtimeSinceStartup += Time.deltaTime;
			Pass("Awake");
			Pass("Start");
			Pass("Update");
			foreach (Routine routine in routines.ToArray())
			{
				// A coroutine whose object is inactive waits and resumes once the object is active
				// again, unlike Unity, which stops the coroutines of a deactivated object.
				if (routine.frame < frame && Time.realtimeSinceStartup >= routine.wake && routine.owner.gameObject.activeInHierarchy)
				{
					routines.Remove(routine);
					Resume(routine.owner, routine.steps);
				}
			}
			Pass("LateUpdate");
			if (Application.levelToLoad >= 0)
			{
				int level = Application.levelToLoad;
				Application.levelToLoad = -1;
				Load(level);
			}
		}

		// Runs a coroutine to its next yield: null goes on next frame, WaitForSeconds after its time.
		internal static void Resume(MonoBehaviour owner, IEnumerator steps)
		{
			try
			{
				if (!steps.MoveNext())
				{
					return;
				}
			}
			catch (Exception e)
			{
				Console.Error.WriteLine(e);
				return;
			}
			WaitForSeconds wait = steps.Current as WaitForSeconds;
			routines.Add(new Routine { owner = owner, steps = steps, frame = frame, wake = Time.realtimeSinceStartup + (wait == null ? 0 : wait.seconds) });
		}

		// Calls the method on every active script in the order the objects were made:
		// Awake once each, Start once after Awake, Update and LateUpdate after Start.
		static void Pass(string methodName)
		{
			foreach (GameObject o in objects.ToArray())
			{
				foreach (MonoBehaviour script in o.GetComponents<MonoBehaviour>())
				{
					if (!o.activeInHierarchy || !o.components.Contains(script))
					{
						continue;
					}
					if (methodName == "Awake")
					{
						if (script.awoken)
						{
							continue;
						}
						script.awoken = true;
					}
					else if (methodName == "Start")
					{
						if (!script.awoken || script.started)
						{
							continue;
						}
						script.started = true;
					}
					else if (!script.started)
					{
						continue;
					}
					script.Call(methodName, null);
				}
			}
		}
	}
}
