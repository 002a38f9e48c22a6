// Stand-in for Unity's GameObject: components, activation, tags and lookups.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> _Components = new List<Component>();
		internal bool _ActiveSelf = true;
		internal bool _DontDestroy, _IsPrefab;
		readonly Transform _Transform;

		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string inName, params Type[] inComponents)
		{
			name = inName;
			_Transform = new Transform();
			_Transform._GameObject = this;
			_Components.Add(_Transform);
			EngineHost.Register(this);
			foreach (Type t in inComponents) AddComponent(t);
		}

		public Transform transform { get { return _Transform; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return _ActiveSelf; } }
		public bool activeInHierarchy
		{
			get { return !_Destroyed && !_IsPrefab && _ActiveSelf && (_Transform.parent == null || _Transform.parent.gameObject.activeInHierarchy); }
		}
		public bool CompareTag(string inTag) { return tag == inTag; }

		public void SetActive(bool inValue)
		{
			if (_ActiveSelf == inValue) return;
			_ActiveSelf = inValue;
			Refresh();
		}

		internal void Refresh()
		{
			bool active = activeInHierarchy;
			foreach (Component c in _Components.ToArray())
				if (c is MonoBehaviour mb) mb.RefreshState(active);
			foreach (Transform child in _Transform._Children.ToArray()) child.gameObject.Refresh();
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type inType)
		{
			Component c = AddComponentSilently(inType, 0);
			if (c is MonoBehaviour mb) mb.RefreshState(activeInHierarchy);
			return c;
		}

		internal Component AddComponentSilently(Type inType, int inDepth)
		{
			if (inType == typeof(Transform)) return _Transform;
			var c = (Component)Activator.CreateInstance(inType, true);
			c._GameObject = this;
			_Components.Add(c);
			if (inDepth >= 0) Serializer.Fill(c, inDepth);
			return c;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type inType)
		{
			return _Components.FirstOrDefault(c => c && inType.IsInstanceOfType(c));
		}
		public T[] GetComponents<T>() { return GetComponents(typeof(T)).Cast<T>().ToArray(); }
		public Component[] GetComponents(Type inType)
		{
			return _Components.Where(c => c && inType.IsInstanceOfType(c)).ToArray();
		}
		public T GetComponentInChildren<T>(bool inIncludeInactive = false) { return (T)(object)GetComponentInChildren(typeof(T), inIncludeInactive); }
		public Component GetComponentInChildren(Type inType, bool inIncludeInactive = false)
		{
			return GetComponentsInChildren(inType, inIncludeInactive).FirstOrDefault();
		}
		public T[] GetComponentsInChildren<T>(bool inIncludeInactive = false) { return GetComponentsInChildren(typeof(T), inIncludeInactive).Cast<T>().ToArray(); }
		public Component[] GetComponentsInChildren(Type inType, bool inIncludeInactive = false)
		{
			var found = new List<Component>();
			Collect(this, inType, inIncludeInactive, found);
			return found.ToArray();
		}
		static void Collect(GameObject inObject, Type inType, bool inIncludeInactive, List<Component> ioFound)
		{
			if (!inIncludeInactive && !inObject.activeInHierarchy) return;
			ioFound.AddRange(inObject.GetComponents(inType));
			foreach (Transform child in inObject._Transform._Children) Collect(child.gameObject, inType, inIncludeInactive, ioFound);
		}
		public void SendMessage(string inMethod, object inValue = null, SendMessageOptions inOptions = SendMessageOptions.RequireReceiver)
		{
			bool received = false;
			foreach (Component c in _Components.ToArray())
				if (c is MonoBehaviour mb && mb) received |= Messages.Send(mb, inMethod, inValue);
			if (!received && inOptions == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + inMethod + " has no receiver!");
		}
		public void BroadcastMessage(string inMethod, object inValue = null, SendMessageOptions inOptions = SendMessageOptions.RequireReceiver)
		{
			SendMessage(inMethod, inValue, SendMessageOptions.DontRequireReceiver);
			foreach (Transform child in _Transform._Children.ToArray())
				child.gameObject.BroadcastMessage(inMethod, inValue, SendMessageOptions.DontRequireReceiver);
		}

		public static GameObject Find(string inName)
		{
			return EngineHost.AllGameObjects.FirstOrDefault(g => g.activeInHierarchy && g.name == inName);
		}
		public static GameObject FindGameObjectWithTag(string inTag) { return FindGameObjectsWithTag(inTag).FirstOrDefault(); }
		public static GameObject[] FindGameObjectsWithTag(string inTag)
		{
			return EngineHost.AllGameObjects.Where(g => g.activeInHierarchy && g.tag == inTag).ToArray();
		}
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
}
