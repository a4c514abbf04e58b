// Stands in for UnityEngine.Transform (2D): local place, scale and turn, the parent and the children.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum Space
	{
		World,
		Self
	}

	public class Transform : Component, IEnumerable
	{
		internal Transform parentTransform;
		internal List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get; set; }
		public Vector3 localScale { get; set; } = Vector3.one;
		public Quaternion localRotation { get; set; } = Quaternion.identity;

		public Vector3 localEulerAngles
		{
			get { return localRotation.eulerAngles; }
			set { localRotation = Quaternion.Euler(value); }
		}

		// Setting it keeps the local values
		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				// Unity's parent setter keeps the world place and changes the local values
				// instead.
				SetParent(value);
				if (gameObject.activeInHierarchy)
					Engine.Awake(gameObject);
			}
		}

		internal void SetParent(Transform value)
		{
			if (ReferenceEquals(value, parentTransform))
				return;
			Detach();
			parentTransform = value;
			if (value is null)
				Engine.roots.Add(this);
			else
				value.children.Add(this);
		}

		internal void Detach()
		{
			if (parentTransform is null)
				Engine.roots.Remove(this);
			else
				parentTransform.children.Remove(this);
		}

		public int childCount
		{
			get { return children.Count; }
		}

		public Transform GetChild(int index)
		{
			return children[index];
		}

		// A child by name, or deeper with '/'
		public Transform Find(string name)
		{
			Transform found = this;
			foreach (string part in name.Split('/'))
			{
				found = found.children.Find(child => child.name == part);
				if (found is null)
					return null;
			}
			return found;
		}

		public Transform FindChild(string name)
		{
			return Find(name);
		}

		// In Space.Self the z-rotation turns the move
		public void Translate(float x, float y, float z, Space relativeTo = Space.Self)
		{
			if (relativeTo == Space.Self)
			{
				float angle = localRotation.eulerAngles.z * Mathf.Deg2Rad;
				float turnedX = x * Mathf.Cos(angle) - y * Mathf.Sin(angle);
				y = x * Mathf.Sin(angle) + y * Mathf.Cos(angle);
				x = turnedX;
			}
			// Space.World also adds to localPosition and ignores any parent, while Unity moves the
			// transform in world space.
			localPosition += new Vector3(x, y, z);
		}

		public void Translate(Vector3 translation, Space relativeTo = Space.Self)
		{
			Translate(translation.x, translation.y, translation.z, relativeTo);
		}

		public void Rotate(float xAngle, float yAngle, float zAngle, Space relativeTo = Space.Self)
		{
			localEulerAngles += new Vector3(xAngle, yAngle, zAngle);
		}

		public IEnumerator GetEnumerator()
		{
			return children.ToArray().GetEnumerator();
		}
	}
}
