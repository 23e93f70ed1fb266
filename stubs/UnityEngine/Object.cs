// Stand-in for UnityEngine's object model (Object, GameObject, Component, Transform, MonoBehaviour and the
// built-in components the scripts use): written from the engine's documented behaviour, no rendering or sound.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		public string name = "";
		internal bool destroyed;

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = ReferenceEquals(a, null) || a.destroyed, bNull = ReferenceEquals(b, null) || b.destroyed;
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object other ? this == other : o == null && destroyed; }
		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }

		public static void Destroy(Object obj) { if (!ReferenceEquals(obj, null)) Engine.pendingDestroy.Add(obj); }

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			GameObject source = original as GameObject ?? (original as Component).gameObject;
			GameObject copy = Engine.CloneHierarchy(source);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			if (original is GameObject) return copy as T;
			return copy.GetComponent(original.GetType()) as T;
		}

		public static Object FindObjectOfType(Type type)
		{
			foreach (GameObject go in Engine.scene.ToArray())
				if (!go.destroyed)
					foreach (Component c in go.components)
						if (type.IsInstanceOfType(c)) return c;
			return null;
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool inScene;
		public Transform transform;

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			Attach(transform);
			inScene = true;
			Engine.scene.Add(this);
		}

		internal void Attach(Component c) { c.gameObject = this; components.Add(c); }

		public T AddComponent<T>() where T : Component, new() { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type);
			Attach(c);
			if (inScene && !Engine.building) Engine.Awake(c);
			return c;
		}

		public T GetComponent<T>() where T : class { return GetComponent(typeof(T)) as T; }
		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (type.IsInstanceOfType(c)) return c;
			return null;
		}
		public Component GetComponentInChildren(Type type)
		{
			Component[] all = GetComponentsInChildren(type);
			return all.Length > 0 ? all[0] : null;
		}
		public Component[] GetComponentsInChildren(Type type)
		{
			List<Component> found = new List<Component>();
			foreach (GameObject go in Hierarchy())
				foreach (Component c in go.components)
					if (type.IsInstanceOfType(c)) found.Add(c);
			return found.ToArray();
		}
		internal List<GameObject> Hierarchy()
		{
			List<GameObject> all = new List<GameObject> { this };
			foreach (Transform child in transform.children) all.AddRange(child.gameObject.Hierarchy());
			return all;
		}

		public static GameObject Find(string name)
		{
			foreach (GameObject go in Engine.scene)
				if (!go.destroyed && go.name == name) return go;
			return null;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
		public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
		public Component GetComponentInChildren(Type type) { return gameObject.GetComponentInChildren(type); }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
		public static void print(object message) { Debug.Log(message); }
	}

	public class Coroutine
	{
		internal MonoBehaviour owner;
		internal Stack<IEnumerator> routines = new Stack<IEnumerator>();
		internal object waiting;
		internal float resumeAt;
		internal bool done;
	}

	public class Transform : Component
	{
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;
		internal readonly List<Transform> children = new List<Transform>();
		Transform parentTransform;

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				// Only the parent link is kept here. Each object's position and rotation stay its
				// own, so a child does not move or turn with its parent, as it would in Unity.
				if (parentTransform != null) parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null) value.children.Add(this);
			}
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 right { get { return rotation * Vector3.right; } }

		public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z), Space.Self); }
		public void Rotate(Vector3 eulers, Space relativeTo)
		{
			Quaternion turn = Quaternion.Euler(eulers);
			rotation = relativeTo == Space.Self ? rotation * turn : turn * rotation;
		}
		public void Rotate(Vector3 axis, float angle, Space relativeTo)
		{
			Quaternion turn = Quaternion.AngleAxis(angle, axis);
			rotation = relativeTo == Space.Self ? rotation * turn : turn * rotation;
		}

		public void Translate(Vector3 translation) { Translate(translation, Space.Self); }
		public void Translate(Vector3 translation, Space relativeTo)
		{
			position = position + (relativeTo == Space.Self ? rotation * translation : translation);
		}

		public void LookAt(Vector3 worldPosition)
		{
			Vector3 direction = worldPosition - position;
			if (direction.magnitude > 0) rotation = Quaternion.LookRotation(direction, Vector3.up);
		}
	}

	public class Collider : Component
	{
		/// <summary>
		/// Unity's base Collider has no radius; in Unity only shapes such as SphereCollider carry
		/// one.
		/// </summary>
		public float radius = 1;
	}

	public class AudioClip : Object
	{
		public float length { get; private set; }
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, length = (float)lengthSamples / frequency };
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1, pitch = 1;
		public bool loop;
		float playingUntil = -1;
		public bool isPlaying { get { return playingUntil > Time.time; } }
		public void Play() { PlayClip(clip, loop); }
		public void PlayOneShot(AudioClip oneShot) { PlayClip(oneShot, false); }
		public void PlayOneShot(AudioClip oneShot, float volumeScale) { PlayClip(oneShot, false); }
		void PlayClip(AudioClip played, bool looping)
		{
			if (played == null) return;
			playingUntil = Math.Max(playingUntil, looping ? float.MaxValue : Time.time + played.length);
		}
	}

	public class Animation : Behaviour
	{
		/// <summary>
		/// Returns true without playing anything; Unity plays the default clip and returns false
		/// when there is none.
		/// </summary>
		public bool Play() { return true; }
	}

	public class Texture : Object { }
	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { }
	}
	public class RenderTexture : Texture
	{
		public RenderTexture(int width, int height, int depth) { }
	}
	public class Font : Object { }

	public class Material : Object
	{
		public Color color = Color.white;
		public Material() { }
		public Material(Material source) { name = source.name + " (Instance)"; color = source.color; }
	}

	public class Renderer : Component
	{
		public Material[] sharedMaterials = new Material[0];
		bool instanced;
		public Material sharedMaterial
		{
			get { return sharedMaterials.Length > 0 ? sharedMaterials[0] : null; }
			set { sharedMaterials = new Material[] { value }; instanced = false; }
		}
		public Material[] materials
		{
			get
			{
				if (!instanced)
				{
					sharedMaterials = Array.ConvertAll(sharedMaterials, m => new Material(m));
					instanced = true;
				}
				return sharedMaterials;
			}
			set { sharedMaterials = value; instanced = false; }
		}
		public Material material { get { return materials[0]; } set { sharedMaterial = value; } }
	}
	public class MeshRenderer : Renderer { }

	public class ParticleEmitter : Component
	{
		public Vector3 localVelocity;
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 70;
		/// <summary>
		/// Takes the first Camera found in the scene, whatever its tag; Unity returns the first
		/// enabled camera tagged MainCamera.
		/// </summary>
		public static Camera main { get { return (Camera)FindObjectOfType(typeof(Camera)); } }
		float PixelsPerUnit { get { return Screen.height / (2 * orthographicSize); } }
		/// <summary>
		/// Treats the camera as orthographic and looking straight down the y axis, and ignores its
		/// rotation; Unity uses the full transform and projection. At the default size of 70, a
		/// point 1 unit right of the camera lands Screen.height / 140 pixels right of centre.
		/// </summary>
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3(Screen.width / 2f + (p.x - c.x) * PixelsPerUnit, Screen.height / 2f + (p.z - c.z) * PixelsPerUnit, c.y - p.y);
		}
		public Vector3 ScreenToWorldPoint(Vector3 s)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + (s.x - Screen.width / 2f) / PixelsPerUnit, c.y - s.z, c.z + (s.y - Screen.height / 2f) / PixelsPerUnit);
		}
	}

	public class TextAsset : Object
	{
		public string text;
	}
}
