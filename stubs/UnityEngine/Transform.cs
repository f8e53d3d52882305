// Stand-in for the Unity engine: Transform, local values under a parent chain.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		private Transform _parent;
		internal readonly List<Transform> _children = new List<Transform>();

		public Vector3 localPosition { get; set; }
		public Quaternion localRotation { get; set; } = Quaternion.identity;
		public Vector3 localScale { get; set; } = Vector3.one;

		// Setting it keeps the world position, rotation and scale.
		public Transform parent
		{
			get { return _parent; }
			set
			{
				Vector3 p = position;
				Quaternion r = rotation;
				Vector3 s = lossyScale;
				SetParent(value);
				position = p;
				rotation = r;
				localScale = _parent == null ? s : Divide(s, _parent.lossyScale);
			}
		}

		internal void SetParent(Transform pParent)
		{
			if (_parent != null)
			{
				_parent._children.Remove(this);
			}
			_parent = pParent;
			if (pParent != null)
			{
				pParent._children.Add(this);
			}
		}


		public Vector3 position
		{
			get { return _parent == null ? localPosition : _parent.TransformPoint(localPosition); }
			set { localPosition = _parent == null ? value : Divide(Quaternion.Inverse(_parent.rotation) * (value - _parent.position), _parent.lossyScale); }
		}

		public Quaternion rotation
		{
			get { return _parent == null ? localRotation : _parent.rotation * localRotation; }
			set { localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
		}

		internal Vector3 lossyScale { get { return _parent == null ? localScale : Multiply(_parent.lossyScale, localScale); } }

		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }

		/// <summary>
		/// An index out of range throws ArgumentOutOfRangeException from the list here, where Unity
		/// throws a UnityException.
		/// </summary>
		public Transform GetChild(int pIndex) { return _children[pIndex]; }

		// Moves along the object's own axes.
		public void Translate(Vector3 pTranslation) { position += rotation * pTranslation; }
		public void Translate(float pX, float pY, float pZ) { Translate(new Vector3(pX, pY, pZ)); }

		// Rotates about the object's own axes.
		public void Rotate(Vector3 pEulerAngles)
		{
			localRotation = localRotation * Quaternion.Euler(pEulerAngles.x, pEulerAngles.y, pEulerAngles.z);
		}

		// The old Unity overload: pAngle degrees about a world axis through the object's position.
		public void RotateAround(Vector3 pAxis, float pAngle) { rotation = Quaternion.AngleAxis(pAngle, pAxis) * rotation; }

		internal Vector3 TransformPoint(Vector3 pPoint) { return rotation * Multiply(lossyScale, pPoint) + position; }

		internal static Vector3 Multiply(Vector3 pA, Vector3 pB) { return new Vector3(pA.x * pB.x, pA.y * pB.y, pA.z * pB.z); }

		private static Vector3 Divide(Vector3 pA, Vector3 pB)
		{
			return new Vector3(pB.x == 0 ? 0 : pA.x / pB.x, pB.y == 0 ? 0 : pA.y / pB.y, pB.z == 0 ? 0 : pA.z / pB.z);
		}
	}
}
