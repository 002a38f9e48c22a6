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
		internal bool _DontDestroy, _IsPrefab, _Dying;
		readonly Transform _Transform;

		public string tag = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string inName)
		{
			name = inName;
			_Transform = new Transform();
			_Transform._GameObject = this;
			_Components.Add(_Transform);
			EngineHost.Register(this);
		}

		public Transform transform { get { return _Transform; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return _ActiveSelf; } }
		public bool activeInHierarchy
		{
			get { return !_Destroyed && !_IsPrefab && _ActiveSelf && (_Transform.parent == null || _Transform.parent.gameObject.activeInHierarchy); }
		}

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
		public Component GetComponent(Type inType) { return GetComponents(inType).FirstOrDefault(); }
		public T[] GetComponents<T>() { return GetComponents(typeof(T)).Cast<T>().ToArray(); }
		public Component[] GetComponents(Type inType)
		{
			return _Components.Where(c => c && inType.IsInstanceOfType(c)).ToArray();
		}
		public void SendMessage(string inMethod, object inValue, SendMessageOptions inOptions = SendMessageOptions.DontRequireReceiver)
		{
			foreach (Component c in _Components.ToArray())
				if (c is MonoBehaviour mb && mb) Messages.Send(mb, inMethod, inValue);
		}

		/// <summary>
		/// A tag that is not defined gives null here, unlike Unity, which throws.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string inTag)
		{
			return EngineHost.AllGameObjects.FirstOrDefault(g => g.activeInHierarchy && g.tag == inTag);
		}
	}

	public enum SendMessageOptions { DontRequireReceiver }
}
