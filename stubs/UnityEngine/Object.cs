// Stand-in for Unity's Object base class: names, null-on-destroy equality, Destroy, Instantiate, Find.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		static int _NextId;
		internal bool _Destroyed, _Dying;
		internal readonly int _Id = ++_NextId;
		string _Name;

		public virtual string name
		{
			get { return _Name ?? ""; }
			set { _Name = value; }
		}

		public int GetInstanceID() { return _Id; }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }
		public override bool Equals(object other) { return other is Object o ? this == o : other == null && !this; }
		public override int GetHashCode() { return _Id; }

		public static implicit operator bool(Object inObject) { return !ReferenceEquals(inObject, null) && !inObject._Destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = !a, bNull = !b;
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static void Destroy(Object inObject) { Destroy(inObject, 0f); }
		public static void Destroy(Object inObject, float inDelay)
		{
			if (!ReferenceEquals(inObject, null)) EngineHost.QueueDestroy(inObject, Time.time + inDelay);
		}
		public static void DestroyImmediate(Object inObject) { EngineHost.DestroyNow(inObject); }

		public static void DontDestroyOnLoad(Object inObject)
		{
			GameObject go = inObject as GameObject ?? (inObject as Component)?.gameObject;
			if (go != null) go.transform.root.gameObject._DontDestroy = true;
		}

		public static T Instantiate<T>(T inOriginal) where T : Object { return (T)Instantiate((Object)inOriginal); }
		public static T Instantiate<T>(T inOriginal, Vector3 inPosition, Quaternion inRotation) where T : Object
		{
			return (T)Instantiate((Object)inOriginal, inPosition, inRotation);
		}
		public static Object Instantiate(Object inOriginal, Vector3 inPosition, Quaternion inRotation)
		{
			Object clone = Instantiate(inOriginal);
			GameObject go = clone as GameObject ?? (clone as Component)?.gameObject;
			if (go != null) { go.transform.position = inPosition; go.transform.rotation = inRotation; }
			return clone;
		}
		public static Object Instantiate(Object inOriginal)
		{
			if (!inOriginal) throw new ArgumentException("The Object you want to instantiate is null.");
			if (inOriginal is GameObject go) return Cloner.Clone(go);
			if (inOriginal is Component c)
			{
				GameObject clone = Cloner.Clone(c.gameObject);
				return clone.GetComponents<Component>()[Array.IndexOf(c.gameObject.GetComponents<Component>(), c)];
			}
			Object copy = (Object)Cloner.CopyFields(inOriginal, Activator.CreateInstance(inOriginal.GetType(), true), null);
			copy.name = inOriginal.name + "(Clone)";
			return copy;
		}

		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static Object FindObjectOfType(Type inType) { return FindObjectsOfType(inType).FirstOrDefault(); }
		public static T[] FindObjectsOfType<T>() where T : Object { return FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }
		public static Object[] FindObjectsOfType(Type inType)
		{
			var found = new List<Object>();
			foreach (GameObject go in EngineHost.AllGameObjects)
			{
				if (!go.activeInHierarchy) continue;
				if (inType.IsInstanceOfType(go)) found.Add(go);
				foreach (Component c in go._Components)
					if (c && inType.IsInstanceOfType(c)) found.Add(c);
			}
			return found.ToArray();
		}
	}
}
