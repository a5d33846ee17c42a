// Stands in for the Unity engine, which can't run here: the objects of a scene, with only what the scripts call.
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Base of what a scene holds: GameObjects and their components.
	/// </summary>
	public class Object
	{
		public string name;

		/// <summary>
		/// Clones a GameObject, with a member-wise copy of each of its components and its children.
		/// </summary>
		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)(Object)(original as GameObject).Clone(null);
		}

		/// <summary>
		/// Takes a component off its GameObject, or a GameObject out of its parent.
		/// </summary>
		public static void Destroy(Object obj)
		{
			Component component = obj as Component;
			if (component != null)
				component.gameObject.components.Remove(component);
			else
				((GameObject)obj).transform.SetParent(null);
		}

		internal Object Copy()
		{
			return (Object)this.MemberwiseClone();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;

		public Transform transform
		{
			get { return this.gameObject.transform; }
		}

		public T GetComponent<T>()
		{
			return this.gameObject.GetComponent<T>();
		}

		/// <summary>
		/// The components of type T on this GameObject and on all below it.
		/// </summary>
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> found = new List<T>();
			this.gameObject.CollectInChildren(found, includeInactive);
			return found.ToArray();
		}
	}

	public class MonoBehaviour : Component
	{
	}

	public class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		public int layer;
		public bool activeSelf = true;

		public GameObject(string name)
		{
			this.name = name;
			this.AddComponent<Transform>();
		}

		/// <summary>
		/// The Transform is always the first component.
		/// </summary>
		public Transform transform
		{
			get { return (Transform)this.components[0]; }
		}

		public void SetActive(bool value)
		{
			this.activeSelf = value;
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.gameObject = this;
			this.components.Add(component);
			return component;
		}

		public T GetComponent<T>()
		{
			foreach (Component component in this.components)
			{
				if (component is T found)
					return found;
			}
			return default(T);
		}

		/// <summary>
		/// Calls the method of that name, private ones too, on each component that has it.
		/// </summary>
		public void SendMessage(string methodName)
		{
			foreach (Component component in this.components.ToArray())
			{
				MethodInfo method = component.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, System.Type.EmptyTypes, null);
				if (method != null)
					method.Invoke(component, null);
			}
		}

		internal void CollectInChildren<T>(List<T> found, bool includeInactive)
		{
			if (!includeInactive && !this.activeSelf)
				return;
			foreach (Component component in this.components)
			{
				if (component is T match)
					found.Add(match);
			}
			foreach (Transform child in this.transform.children)
				child.gameObject.CollectInChildren(found, includeInactive);
		}

		internal GameObject Clone(Transform parent)
		{
			GameObject clone = (GameObject)this.Copy();
			clone.components = new List<Component>();
			foreach (Component component in this.components)
			{
				Component copy = (Component)component.Copy();
				copy.gameObject = clone;
				clone.components.Add(copy);
			}
			clone.transform.children = new List<Transform>();
			clone.transform.parent = parent;
			if (parent != null)
				parent.children.Add(clone.transform);
			foreach (Transform child in this.transform.children)
				child.gameObject.Clone(clone.transform);
			return clone;
		}
	}

	/// <summary>
	/// Position and scale in the hierarchy; there is no rotation, and the scale doesn't carry to children.
	/// </summary>
	public class Transform : Component
	{
		public Vector3 localPosition = Vector3.zero;
		public Vector3 localScale = Vector3.one;
		internal List<Transform> children = new List<Transform>();

		public Transform parent { get; internal set; }

		public Vector3 position
		{
			get { return this.parent == null ? this.localPosition : this.parent.position + this.localPosition; }
			set { this.localPosition = this.parent == null ? value : value - this.parent.position; }
		}

		public int childCount
		{
			get { return this.children.Count; }
		}

		public Transform GetChild(int index)
		{
			return this.children[index];
		}

		/// <summary>
		/// Keeps the world position.
		/// </summary>
		public void SetParent(Transform newParent)
		{
			Vector3 worldPosition = this.position;
			if (this.parent != null)
				this.parent.children.Remove(this);
			this.parent = newParent;
			if (newParent != null)
				newParent.children.Add(this);
			this.position = worldPosition;
		}
	}

	/// <summary>
	/// An orthographic camera; the screen's aspect is Screen.width / Screen.height.
	/// </summary>
	public class Camera : Component
	{
		public float orthographicSize = 5f;
		public int cullingMask = -1;

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return this.ViewportToWorldPoint(new Vector3(position.x / Screen.width, position.y / Screen.height, position.z));
		}

		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			float halfHeight = this.orthographicSize;
			float halfWidth = halfHeight * Screen.width / Screen.height;
			Vector3 center = this.transform.position;
			return new Vector3(center.x + (position.x * 2 - 1) * halfWidth, center.y + (position.y * 2 - 1) * halfHeight, center.z + position.z);
		}
	}

	public class TextMesh : Component
	{
		public string text;
		public Color color;
		public float characterSize = 1f;
	}
}
