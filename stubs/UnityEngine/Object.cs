// Stand-in for the Unity engine: objects, components, the scene and its frame.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;

		public static Object[] FindObjectsOfType(Type type, bool includeInactive = false)
		{
			Component[] found = GameObject.scene.Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.components).Where(type.IsInstanceOfType).ToArray();
			Array typed = Array.CreateInstance(type, found.Length);
			Array.Copy(found, typed, found.Length);
			return (Object[])typed;
		}

		public static Object Instantiate(Object original)
		{
			// Only a GameObject can be copied here; Unity's Instantiate also accepts components
			// and assets.
			return ((GameObject)original).copy(null);
		}

		/// <summary>
		/// The object leaves the scene at once, while Unity destroys at the end of the frame and
		/// also accepts components.
		/// </summary>
		public static void Destroy(Object obj)
		{
			((GameObject)obj).leave();
		}
	}

	public class GameObject : Object
	{
		internal static List<GameObject> scene = new List<GameObject>();
		internal List<Component> components = new List<Component>();
		public Transform transform;
		bool active = true;

		public GameObject(string name = "New Game Object")
		{
			this.name = name;
			transform = (Transform)add(new Transform());
			scene.Add(this);
		}

		public GameObject gameObject => this;
		public bool activeSelf => active;
		public bool activeInHierarchy => active && scene.Contains(this) && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value)
		{
			active = value;
		}

		public static GameObject Find(string name)
		{
			return scene.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			return (T)add(new T());
		}

		public T GetComponent<T>()
		{
			return components.OfType<T>().FirstOrDefault();
		}

		public T[] GetComponents<T>()
		{
			return components.OfType<T>().ToArray();
		}

		/// <summary>
		/// A behaviour that has not started gets Start first, and a missing method is skipped
		/// without notice, while Unity by default logs an error when no component receives the
		/// message.
		/// </summary>
		public void SendMessage(string methodName, object value = null)
		{
			foreach (Behaviour behaviour in components.OfType<Behaviour>().ToArray())
			{
				behaviour.receive(methodName, value);
			}
		}

		Component add(Component component)
		{
			foreach (RequireComponent required in component.GetType().GetCustomAttributes(typeof(RequireComponent), true))
			{
				if (required.m_Type0.IsSubclassOf(typeof(Transform)) && !required.m_Type0.IsInstanceOfType(transform))
				{
					Transform old = transform, parent = old.parent;
					old.parent = null;
					components.Remove(old);
					transform = (Transform)add((Component)Activator.CreateInstance(required.m_Type0));
					transform.localPosition = old.localPosition;
					transform.localScale = old.localScale;
					transform.localEulerAngles = old.localEulerAngles;
					transform.parent = parent;
				}
				else if (!components.Any(required.m_Type0.IsInstanceOfType))
				{
					add((Component)Activator.CreateInstance(required.m_Type0));
				}
			}
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		internal GameObject copy(Transform parent)
		{
			GameObject clone = new GameObject(parent == null ? name + "(Clone)" : name) { active = active };
			clone.components = components.Select(c => c.clone(clone)).ToList();
			clone.transform = clone.GetComponent<Transform>();
			clone.transform.children = new List<Transform>();
			clone.transform.parent = parent;
			foreach (Transform child in transform.children)
			{
				child.gameObject.copy(clone.transform);
			}
			return clone;
		}

		internal void leave()
		{
			scene.Remove(this);
			foreach (Transform child in transform.children)
			{
				child.gameObject.leave();
			}
		}
	}

	public static class Engine
	{
		public static void Frame()
		{
			foreach (Rigidbody body in Object.FindObjectsOfType(typeof(Rigidbody)))
			{
				body.step();
			}
			GameObject[] objects = GameObject.scene.ToArray();
			foreach (string message in new[] { "Start", "Update" })
			{
				foreach (GameObject obj in objects)
				{
					foreach (Behaviour behaviour in obj.GetComponents<Behaviour>())
					{
						if (obj.activeInHierarchy && behaviour.enabled)
						{
							behaviour.receive(message, null);
						}
					}
				}
			}
			Input.down.Clear();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform => gameObject.transform;

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}

		internal Component clone(GameObject owner)
		{
			// Fields are copied shallowly, with only generic lists given new lists, so references
			// to other objects in the copied hierarchy still point at the originals; Unity's
			// Instantiate points them at the copies.
			Component copy = (Component)MemberwiseClone();
			copy.gameObject = owner;
			foreach (FieldInfo field in GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
			{
				if (field.GetValue(copy) is System.Collections.IList list && field.FieldType.IsGenericType)
				{
					field.SetValue(copy, Activator.CreateInstance(field.FieldType, list));
				}
			}
			if (copy is Behaviour behaviour)
			{
				behaviour.started = false;
			}
			return copy;
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
		internal bool started;

		internal void receive(string methodName, object value)
		{
			if (!started && enabled)
			{
				started = true;
				call("Start", null);
			}
			if (methodName != "Start")
			{
				call(methodName, value);
			}
		}

		void call(string methodName, object value)
		{
			MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			method?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : new[] { value }, null);
		}
	}

	public class MonoBehaviour : Behaviour
	{
	}

	public class Transform : Component
	{
		Transform parent_transform;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1, 1, 1);
		Vector3 euler_angles;

		public Transform parent
		{
			get => parent_transform;
			set
			{
				parent_transform?.children.Remove(this);
				parent_transform = value;
				value?.children.Add(this);
			}
		}

		public Vector3 localEulerAngles
		{
			get => euler_angles;
			set => euler_angles = new Vector3((value.x % 360 + 360) % 360, (value.y % 360 + 360) % 360, (value.z % 360 + 360) % 360);
		}

		public Quaternion localRotation
		{
			get => Quaternion.Euler(euler_angles);
			set => localEulerAngles = value.eulerAngles;
		}

		public Vector3 position => to_world(Vector3.zero);
		public Vector3 forward => turn(Vector3.forward);
		public Vector3 up => turn(Vector3.up);

		/// <summary>
		/// worldPositionStays is ignored and the local values are kept; Unity keeps the world
		/// position when it is true.
		/// </summary>
		public void SetParent(Transform parent, bool worldPositionStays)
		{
			this.parent = parent;
		}

		public Transform Find(string name)
		{
			return children.Find(c => c.gameObject.name == name);
		}

		Vector3 turn(Vector3 direction)
		{
			direction = localRotation * direction;
			return parent == null ? direction : parent.turn(direction);
		}

		Vector3 to_world(Vector3 point)
		{
			point = localPosition + localRotation * Vector3.Scale(localScale, point);
			return parent == null ? point : parent.to_world(point);
		}
	}

	public class RectTransform : Transform
	{
		public Vector2 sizeDelta;

		public enum Axis
		{
			Horizontal,
			Vertical
		}

		public void SetSizeWithCurrentAnchors(Axis axis, float size)
		{
			if (axis == Axis.Horizontal)
			{
				sizeDelta.x = size;
			}
			else
			{
				sizeDelta.y = size;
			}
		}
	}

	public class SerializeField : Attribute
	{
	}

	public class HeaderAttribute : Attribute
	{
		public HeaderAttribute(string header)
		{
		}
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		public Type m_Type0;

		public RequireComponent(Type requiredComponent)
		{
			m_Type0 = requiredComponent;
		}
	}
}
