// Stand-in for the Unity engine (UnityEngine): a plain object model with components, transforms and
// the maths the game's scripts call, and no more. Player.cs holds its frame loop and scenes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string objectName;

		public virtual string name { get => objectName; set => objectName = value; }

		public override string ToString() => name;

		// As in Unity, a destroyed object counts as null.
		public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;
		public static bool operator ==(Object a, Object b) => !a || !b ? !a && !b : ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);

		public static void Destroy(Object o)
		{
			// Only a GameObject can be passed here: a component is cast to GameObject and throws
			// InvalidCastException, unlike Unity, where Destroy on a component removes just that
			// component.
			if (o) Player.doomed.Add((GameObject)o);
		}

		public static void DontDestroyOnLoad(Object o) => (o as GameObject ?? ((Component)o).gameObject).transform.root.gameObject.keep = true;

		public static T FindObjectOfType<T>() where T : Object => Player.Live().SelectMany(g => g.components).OfType<T>().FirstOrDefault();

		/// <summary>Clones the whole hierarchy; references into the original point at the clone's own parts.</summary>
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent = null) where T : Object
		{
			var source = original as GameObject ?? ((Component)(Object)original).gameObject;
			var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			var copy = Clone(source, map);
			foreach (var component in copy.GetComponentsInChildren<Component>())
			{
				for (var type = component.GetType(); type != typeof(Component); type = type.BaseType)
				{
					foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						var value = field.GetValue(component);
						if (value is Object o && map.TryGetValue(o, out var mapped))
						{
							field.SetValue(component, mapped);
						}
						else if (value is Array array)
						{
							array = (Array)array.Clone();
							for (int i = 0; i < array.Length; i++)
							{
								if (array.GetValue(i) is Object e && map.TryGetValue(e, out var m)) array.SetValue(m, i);
							}
							field.SetValue(component, array);
						}
					}
				}
			}
			copy.name = source.name + "(Clone)";
			copy.transform.SetParent(parent, false);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			Player.Enable(copy);
			return (T)map[original];
		}

		static GameObject Clone(GameObject source, Dictionary<Object, Object> map)
		{
			var copy = new GameObject(source.name) { tag = source.tag, activeSelf = source.activeSelf };
			copy.components.Clear();
			map[source] = copy;
			foreach (var component in source.components)
			{
				var c = (Component)component.MemberwiseClone();
				c.gameObject = copy;
				if (c is Transform t)
				{
					t.parentTransform = null;
					t.children = new List<Transform>();
					copy.transform = t;
				}
				if (c is MonoBehaviour b)
				{
					b.awoken = b.started = false;
					b.routines = new List<(IEnumerator, double)>();
				}
				copy.components.Add(c);
				map[component] = c;
			}
			foreach (var child in source.transform.children)
			{
				Clone(child.gameObject, map).transform.SetParent(copy.transform, false);
			}
			return copy;
		}
	}

	public class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool asset, keep;
		public string tag = "Untagged";

		public GameObject(string name = "GameObject")
		{
			this.name = name;
			asset = Player.assets;
			transform = AddComponent<Transform>();
			Player.objects.Add(this);
		}

		public bool activeSelf { get; internal set; } = true;
		public bool activeInHierarchy => activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);
		public Transform transform { get; internal set; }
		public GameObject gameObject => this;

		public void SetActive(bool value)
		{
			if (activeSelf == value) return;
			activeSelf = value;
			if (activeInHierarchy) Player.Enable(this);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			var component = new T { gameObject = this };
			if (component is Transform t)
			{
				components.Remove(transform);
				transform = t;
			}
			components.Add(component);
			if (component is MonoBehaviour b && activeInHierarchy) Player.Wake(b);
			return component;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
		public T[] GetComponents<T>() => components.OfType<T>().ToArray();
		public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();
		/// <summary>
		/// Inactive children and their components are included, unlike Unity, whose
		/// GetComponentsInChildren&lt;T&gt;() skips inactive objects unless includeInactive is
		/// true; GetComponentInChildren inherits this.
		/// </summary>
		public T[] GetComponentsInChildren<T>() => components.OfType<T>().Concat(transform.children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>())).ToArray();

		public static GameObject FindGameObjectWithTag(string tag) => Player.Live().FirstOrDefault(g => g.tag == tag);
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public T GetComponent<T>() => gameObject.GetComponent<T>();
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;

		public bool enabled
		{
			get => isEnabled;
			set
			{
				var wasOff = !isEnabled;
				isEnabled = value;
				// Only re-enabling sends a message: setting enabled to false sends no OnDisable,
				// unlike Unity, which calls OnDisable when an active behaviour is disabled.
				if (wasOff && value && this is MonoBehaviour b && b.awoken && gameObject.activeInHierarchy) Player.Send(b, "OnEnable");
			}
		}

		public bool isActiveAndEnabled => enabled && gameObject.activeInHierarchy;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;
		internal List<(IEnumerator routine, double until)> routines = new List<(IEnumerator, double)>();

		/// <summary>Runs the routine at once up to its first yield, then on later frames.</summary>
		public void StartCoroutine(IEnumerator routine)
		{
			try
			{
				if (routine.MoveNext())
				{
					routines.Add((routine, Player.realtime + ((routine.Current as WaitForSecondsRealtime)?.time ?? 0.001)));
				}
			}
			catch (Exception e)
			{
				Debug.Log(e.GetType().Name + ": " + e.Message);
			}
		}

		internal void Resume()
		{
			foreach (var r in routines.ToList())
			{
				if (Player.realtime + 0.0001 >= r.until)
				{
					routines.Remove(r);
					StartCoroutine(r.routine);
				}
			}
		}
	}

	public class Transform : Component
	{
		internal Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = new Vector3(1, 1, 1);

		public Transform parent { get => parentTransform; set => SetParent(value); }
		public Transform root => parentTransform is null ? this : parentTransform.root;
		public Vector3 forward => rotation * new Vector3(0, 0, 1);
		Vector3 lossyScale => parentTransform is null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale);

		public void SetParent(Transform p, bool worldPositionStays = true)
		{
			var (pos, rot) = (position, rotation);
			parentTransform?.children.Remove(this);
			parentTransform = p;
			p?.children.Add(this);
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
			}
		}

		public Vector3 position
		{
			get => parentTransform is null ? localPosition : parentTransform.TransformPoint(localPosition);
			set => localPosition = parentTransform is null ? value : parentTransform.InverseTransformPoint(value);
		}

		public Quaternion rotation
		{
			get => parentTransform is null ? localRotation : parentTransform.rotation * localRotation;
			set => localRotation = parentTransform is null ? value : Quaternion.Inverse(parentTransform.rotation) * value;
		}

		public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }

		public Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(p, lossyScale);

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			var s = lossyScale;
			return Vector3.Scale(Quaternion.Inverse(rotation) * (p - position), new Vector3(1 / s.x, 1 / s.y, 1 / s.z));
		}

		public void Rotate(Vector3 eulers) => localRotation = localRotation * Quaternion.Euler(eulers);

		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			var q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}
	}

	public class RectTransform : Transform
	{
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

		public static Vector3 up => new Vector3(0, 1, 0);
		public static Vector3 one => new Vector3(1, 1, 1);
		public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
		public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
		public static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float f) => new Vector3(a.x * f, a.y * f, a.z * f);
		public override string ToString() => FormattableString.Invariant($"({x:F2}, {y:F2}, {z:F2})");
	}

	public struct Quaternion
	{
		public float x, y, z, w;

		public Quaternion(float x, float y, float z, float w)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public static Quaternion identity => new Quaternion(0, 0, 0, 1);

		public static Quaternion AngleAxis(float angle, Vector3 axis)
		{
			var half = angle * MathF.PI / 360;
			var a = axis * (MathF.Sin(half) / axis.magnitude);
			return new Quaternion(a.x, a.y, a.z, MathF.Cos(half));
		}

		// Unity's order: z first, then x, then y.
		public static Quaternion Euler(Vector3 e) => AngleAxis(e.y, Vector3.up) * AngleAxis(e.x, new Vector3(1, 0, 0)) * AngleAxis(e.z, new Vector3(0, 0, 1));

		public static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);

		public Vector3 eulerAngles
		{
			get
			{
				float Degrees(float radians) => (radians * 180 / MathF.PI + 360) % 360;
				var ex = MathF.Asin(Math.Clamp(-2 * (y * z - w * x), -1, 1));
				var ey = MathF.Atan2(2 * (x * z + w * y), 1 - 2 * (x * x + y * y));
				var ez = MathF.Atan2(2 * (x * y + w * z), 1 - 2 * (x * x + z * z));
				return new Vector3(Degrees(ex), Degrees(ey), Degrees(ez));
			}
		}

		public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
			a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
			a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
			a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
			a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			if (q.x == 0 && q.y == 0 && q.z == 0 && q.w == 0) return v;
			var r = q * new Quaternion(v.x, v.y, v.z, 0) * Inverse(q);
			return new Vector3(r.x, r.y, r.z);
		}
	}

	public static class Mathf
	{
		public static float Abs(float f) => Math.Abs(f);
		public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);
		public static float MoveTowards(float current, float target, float maxDelta) => Math.Abs(target - current) <= maxDelta ? target : current + Math.Sign(target - current) * maxDelta;
		public static float PingPong(float t, float length) => length - Math.Abs(t % (2 * length) - length);
		public static int RoundToInt(float f) => (int)Math.Round(f);
		public static int CeilToInt(float f) => (int)Math.Ceiling(f);
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random();
		public static int Range(int min, int max) => random.Next(min, max);
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float timeScale = 1;
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b, float a = 1)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color red => new Color(1, 0, 0);
		public static Color yellow => new Color(1, 0.92f, 0.016f);
		public static Color white => new Color(1, 1, 1);
		public static Color green => new Color(0, 1, 0);
		public override string ToString() => FormattableString.Invariant($"RGBA({r:F3}, {g:F3}, {b:F3}, {a:F3})");
	}

	public class Camera : Behaviour
	{
		public float nearClipPlane = 0.3f, farClipPlane = 1000, orthographicSize = 5;
		public bool orthographic;
	}

	public class WheelCollider : Component
	{
		public float suspensionDistance = 0.3f;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
	}

	public class AudioClip : Object
	{
	}

	public class Texture : Object
	{
	}

	public class Sprite : Object
	{
	}

	public class Material : Object
	{
		public Texture mainTexture;

		/// <summary>
		/// The property name is ignored and every texture goes to mainTexture, unlike Unity, where
		/// SetTexture sets the named shader property.
		/// </summary>
		public void SetTexture(string property, Texture texture) => mainTexture = texture;
		public override string ToString() => name + " (" + mainTexture + ")";
	}

	public enum TextAnchor { LowerCenter }

	public class WaitForSecondsRealtime
	{
		internal readonly float time;

		public WaitForSecondsRealtime(float time) => this.time = time;
	}

	public class HeaderAttribute : Attribute
	{
		public HeaderAttribute(string header) { }
	}

	public class RangeAttribute : Attribute
	{
		public RangeAttribute(float min, float max) { }
	}

	public class SerializeField : Attribute
	{
	}

	public class RequireComponent : Attribute
	{
		public RequireComponent(Type type) { }
	}

	public class ExecuteInEditMode : Attribute
	{
	}
}
