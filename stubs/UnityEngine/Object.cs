// Stand-in for Unity's Object base class: names, null-on-destroy equality, Destroy, Instantiate, Find.
using System;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		internal bool _Destroyed;
		string _Name;

		public virtual string name
		{
			get { return _Name ?? ""; }
			set { _Name = value; }
		}

		public override bool Equals(object other) { return other is Object o ? this == o : other == null && !this; }
		public override int GetHashCode() { return base.GetHashCode(); }

		public static implicit operator bool(Object inObject) { return !ReferenceEquals(inObject, null) && !inObject._Destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = !a, bNull = !b;
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }

		/// <summary>
		/// Only a GameObject is accepted here, and a component or asset fails the cast, while
		/// Unity's Destroy takes any Object.
		/// </summary>
		public static void Destroy(Object inObject) { EngineHost.QueueDestroy((GameObject)inObject); }

		/// <summary>
		/// As with Destroy, anything other than a GameObject fails the cast here, while Unity also
		/// takes a component.
		/// </summary>
		public static void DontDestroyOnLoad(Object inObject) { ((GameObject)inObject).transform.root.gameObject._DontDestroy = true; }

		public static T Instantiate<T>(T inOriginal) where T : Object { return (T)Instantiate((Object)inOriginal); }
		public static T Instantiate<T>(T inOriginal, Vector3 inPosition, Quaternion inRotation) where T : Object
		{
			GameObject clone = (GameObject)Instantiate((Object)inOriginal);
			clone.transform.position = inPosition;
			clone.transform.rotation = inRotation;
			return (T)(Object)clone;
		}
		public static Object Instantiate(Object inOriginal)
		{
			if (inOriginal is GameObject go) return Cloner.Clone(go);
			Component c = (Component)inOriginal;
			GameObject clone = Cloner.Clone(c.gameObject);
			return clone.GetComponents<Component>()[Array.IndexOf(c.gameObject.GetComponents<Component>(), c)];
		}

		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static Object FindObjectOfType(Type inType) { return FindObjectsOfType(inType).FirstOrDefault(); }
		public static T[] FindObjectsOfType<T>() where T : Object { return FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }
		public static Object[] FindObjectsOfType(Type inType)
		{
			return EngineHost.AllGameObjects.Where(go => go.activeInHierarchy).SelectMany(go => go.GetComponents(inType)).ToArray<Object>();
		}
	}
}
