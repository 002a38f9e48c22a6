// Stand-in for Unity's Component, Behaviour and Transform.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject _GameObject;

		public GameObject gameObject { get { return _GameObject; } }
		public Transform transform { get { return _GameObject.transform; } }
		public override string name
		{
			get { return _GameObject.name; }
			set { _GameObject.name = value; }
		}

		public T GetComponent<T>() { return _GameObject.GetComponent<T>(); }
	}

	public class Behaviour : Component
	{
		bool _Enabled = true;
		public bool enabled
		{
			get { return _Enabled; }
			set
			{
				if (_Enabled == value) return;
				_Enabled = value;
				if (this is MonoBehaviour mb) mb.RefreshState(_GameObject.activeInHierarchy);
			}
		}
		internal void SetEnabledSilently(bool inValue) { _Enabled = inValue; }
	}

	public class Transform : Component, IEnumerable
	{
		internal Transform _Parent;
		internal readonly List<Transform> _Children = new List<Transform>();
		public Vector3 localPosition = Vector3.zero;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent
		{
			get { return _Parent; }
			set { SetParent(value, true); }
		}
		public void SetParent(Transform inParent, bool inWorldPositionStays)
		{
			Vector3 pos = position; Quaternion rot = rotation;
			_Parent?._Children.RemoveAll(c => ReferenceEquals(c, this));
			_Parent = inParent;
			inParent?._Children.Add(this);
			// Only position and rotation are carried over; localScale stays as it is, whereas
			// Unity also adjusts scale to keep the object's world size.
			if (inWorldPositionStays) { position = pos; rotation = rot; }
			_GameObject.Refresh();
		}
		public Transform root => _Parent == null ? this : _Parent.root;
		public IEnumerator GetEnumerator() { return _Children.ToArray().GetEnumerator(); }

		public Vector3 position
		{
			get { return _Parent == null ? localPosition : _Parent.TransformPoint(localPosition); }
			set { localPosition = _Parent == null ? value : _Parent.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return _Parent == null ? localRotation : _Parent.rotation * localRotation; }
			set { localRotation = _Parent == null ? value : Quaternion.Inverse(_Parent.rotation) * value; }
		}
		Vector3 lossyScale => _Parent == null ? localScale : Vector3.Scale(_Parent.lossyScale, localScale);
		Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }
		Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 s = lossyScale, v = Quaternion.Inverse(rotation) * (p - position);
			return new Vector3(s.x != 0 ? v.x / s.x : 0, s.y != 0 ? v.y / s.y : 0, s.z != 0 ? v.z / s.z : 0);
		}
	}
}
