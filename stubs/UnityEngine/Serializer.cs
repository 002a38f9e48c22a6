// Stand-in for Unity's serializer: scene and prefab defaults for new components, JSON assets, and Instantiate's copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
	static class Serializer
	{
		/// <summary>
		/// Classes nest at most 7 deep here, while Unity's serializer stops at a depth of 10.
		/// </summary>
		const int MaxReferenceDepth = 3, MaxClassDepth = 7;
		static readonly Dictionary<string, Type> _Types = new Dictionary<string, Type>();
		static Transform _PrefabRoot;

		// A new object under inParent; while a prefab is read, its objects are the prefab's (cloned with it), not the scene's.
		static GameObject NewObject(string inName, Transform inParent)
		{
			var go = new GameObject(inName);
			if (_PrefabRoot != null) EngineHost._Objects.RemoveAll(o => ReferenceEquals(o, go));
			if (inParent != null) go.transform.SetParent(inParent, false);
			return go;
		}

		internal static Type FindType(string inName)
		{
			if (!_Types.TryGetValue(inName, out Type found))
				_Types[inName] = found = typeof(Serializer).Assembly.GetTypes().FirstOrDefault(t => t.FullName == inName);
			return found;
		}

		static IEnumerable<FieldInfo> Fields(Type inType)
		{
			for (Type t = inType; t != null; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (f.IsPublic || f.IsDefined(typeof(SerializeField), false))
						yield return f;
		}

		static bool IsSerializableClass(Type t)
		{
			return t.IsClass && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Object).IsAssignableFrom(t)
				&& (t.Namespace == null || !t.Namespace.StartsWith("System")) && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null;
		}

		static bool IsEngineType(Type t) => t.Namespace == "UnityEngine";

		internal static void Fill(object inTarget, int inDepth) { Fill(inTarget, inDepth, 0); }

		static void Fill(object inTarget, int inDepth, int inClassDepth)
		{
			if (inClassDepth > MaxClassDepth) return;
			foreach (FieldInfo f in Fields(inTarget.GetType()))
			{
				object value = f.GetValue(inTarget);
				// No one sets an object into a field hidden from the inspector: the code does.
				if (value == null && f.IsDefined(typeof(HideInInspector), false) && (f.FieldType == typeof(GameObject) || typeof(Component).IsAssignableFrom(f.FieldType))) continue;
				if (value == null) value = Default(f.FieldType, f.Name, inDepth, inClassDepth);
				else if (IsSerializableClass(f.FieldType) && !IsEngineType(f.FieldType)) Fill(value, inDepth, inClassDepth + 1);
				if (value != null) f.SetValue(inTarget, value);
			}
		}

		static object Default(Type t, string inName, int inDepth, int inClassDepth)
		{
			if (t == typeof(string)) return "";
			if (t == typeof(AnimationCurve)) return AnimationCurve.Linear(0, 0, 1, 1);
			if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(t);
			// An unset GameObject or component field gets a new object of its own, placed under a
			// container object, while Unity leaves an unassigned reference null; past
			// MaxReferenceDepth the field stays null here too.
			if (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t))
			{
				if (inDepth >= MaxReferenceDepth || t.IsAbstract) return null;
				var container = NewObject(inName + " Container", _PrefabRoot);
				var go = NewObject(inName, container.transform);
				if (t == typeof(GameObject)) return go;
				Component c = go.AddComponentSilently(t, inDepth + 1);
				if (c is MonoBehaviour mb) mb.RefreshState(go.activeInHierarchy);
				return c;
			}
			// An unset ScriptableObject field gets the asset named after its type, or else a new
			// instance, while Unity leaves it null.
			if (typeof(ScriptableObject).IsAssignableFrom(t))
			{
				if (t.IsAbstract || inDepth >= MaxReferenceDepth) return null;
				var so = Resources.Load(t.Name, t, inDepth + 1) ?? (ScriptableObject)Activator.CreateInstance(t, true);
				if (so.name == "")
				{
					so.name = inName;
					Fill(so, inDepth + 1);
					Messages.Send(so, "Awake");
					Messages.Send(so, "OnEnable");
				}
				return so;
			}
			// Any other unset Object field gets a bare instance that carries the field's name,
			// where Unity would leave it null.
			if (typeof(Object).IsAssignableFrom(t))
			{
				var placeholder = (Object)Activator.CreateInstance(t, true);
				placeholder.name = inName;
				return placeholder;
			}
			if (IsSerializableClass(t) && inClassDepth < MaxClassDepth)
			{
				object o = Activator.CreateInstance(t, true);
				if (!IsEngineType(t)) Fill(o, inDepth, inClassDepth + 1);
				return o;
			}
			return null;
		}

		internal static object Read(JsonElement e, Type t, object inExisting, string inName, int inDepth)
		{
			if (e.ValueKind == JsonValueKind.Null) return null;
			if (t == typeof(string)) return e.GetString();
			if (t.IsEnum) return Enum.Parse(t, e.GetString());
			if (t == typeof(bool)) return e.GetBoolean();
			if (t.IsPrimitive) return Convert.ChangeType(e.GetDouble(), t, CultureInfo.InvariantCulture);
			if (t.IsArray)
			{
				Type elem = t.GetElementType();
				var items = e.EnumerateArray().Select(x => Read(x, elem, null, inName, inDepth)).ToArray();
				Array array = Array.CreateInstance(elem, items.Length);
				for (int i = 0; i < items.Length; i++) array.SetValue(items[i], i);
				return array;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var list = (IList)Activator.CreateInstance(t);
				foreach (JsonElement x in e.EnumerateArray()) list.Add(Read(x, t.GetGenericArguments()[0], null, inName, inDepth));
				return list;
			}
			if (t == typeof(AnimationCurve))
				return new AnimationCurve(e.EnumerateArray().Select(k => (Keyframe)Read(k, typeof(Keyframe), null, inName, inDepth)).ToArray());
			if (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t)) return ReadPrefab(e, t, inName, inDepth);
			if (typeof(Object).IsAssignableFrom(t) && e.ValueKind == JsonValueKind.String)
			{
				var asset = (Object)Activator.CreateInstance(t, true);
				asset.name = e.GetString();
				return asset;
			}

			object target = inExisting ?? Activator.CreateInstance(t, true);
			if (inExisting == null && ((IsSerializableClass(t) && !IsEngineType(t)) || target is ScriptableObject)) Fill(target, inDepth);
			Populate(target, e, inDepth);
			return target;
		}

		static void Populate(object ioTarget, JsonElement e, int inDepth)
		{
			Type t = ioTarget.GetType();
			foreach (JsonProperty p in e.EnumerateObject())
			{
				FieldInfo f = Fields(t).FirstOrDefault(x => x.Name == p.Name);
				if (f != null)
				{
					object old = f.GetValue(ioTarget);
					f.SetValue(ioTarget, Read(p.Value, f.FieldType, f.FieldType.IsValueType ? null : old, p.Name, inDepth));
					GameObject filled = old as GameObject ?? (old as Component)?.gameObject;
					if (_PrefabRoot != null && filled != null && filled.transform.parent != null && !ReferenceEquals(old, f.GetValue(ioTarget)))
						EngineHost.DestroyNow(filled.transform.parent.gameObject); // the object filled in for the field, with its container
				}
				else if (t.GetProperty(p.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) is PropertyInfo prop && prop.CanWrite)
					prop.SetValue(ioTarget, Read(p.Value, prop.PropertyType, null, p.Name, inDepth));
			}
		}

		static object ReadPrefab(JsonElement e, Type t, string inName, int inDepth)
		{
			Transform outer = _PrefabRoot, parent = outer;
			if (outer != null && e.TryGetProperty("parent", out JsonElement p)) parent = FindInPrefab(outer, p.GetString()) ?? outer;
			var go = outer != null ? NewObject(inName, NewObject(inName + " Container", parent).transform) : new GameObject(inName) { _IsPrefab = true };
			EngineHost._Objects.RemoveAll(o => ReferenceEquals(o, go));
			_PrefabRoot = outer ?? go.transform;
			try
			{
				ReadPrefabObject(e, go, inDepth);
				if (t == typeof(GameObject)) return go;
				return go.GetComponent(t) ?? go.AddComponentSilently(t, inDepth + 1);
			}
			finally { _PrefabRoot = outer; }
		}

		// An object of the prefab by name: a field object's JSON may name, as "parent", one read before it to sit inside.
		static Transform FindInPrefab(Transform inRoot, string inName)
		{
			if (inRoot.name == inName) return inRoot;
			foreach (Transform child in inRoot._Children)
				if (FindInPrefab(child, inName) is Transform found) return found;
			return null;
		}

		static void ReadPrefabObject(JsonElement e, GameObject go, int inDepth)
		{
			if (e.TryGetProperty("name", out JsonElement n)) go.name = n.GetString();
			if (e.TryGetProperty("active", out JsonElement active)) go._ActiveSelf = active.GetBoolean();
			if (e.TryGetProperty("components", out JsonElement comps))
				foreach (JsonElement c in comps.EnumerateArray())
				{
					string typeName = c.ValueKind == JsonValueKind.String ? c.GetString() : c.GetProperty("type").GetString();
					Type ct = FindType(typeName) ?? throw new ArgumentException("Unknown component type " + typeName);
					Component comp = go.GetComponent(ct) ?? go.AddComponentSilently(ct, inDepth + 1);
					if (c.ValueKind == JsonValueKind.Object) Populate(comp, c, inDepth + 1);
				}
		}
	}

	static class Cloner
	{
		internal static GameObject Clone(GameObject inSource)
		{
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject clone = Build(inSource, null, map);
			clone.name = inSource.name + "(Clone)";
			foreach (var pair in map.ToArray())
				if (pair.Key is Component src && !(src is Transform)) CopyFields(src, pair.Value, map);
			clone.Refresh();
			return clone;
		}

		static GameObject Build(GameObject inSource, Transform inParent, Dictionary<object, object> ioMap)
		{
			var go = new GameObject(inSource.name) { tag = inSource.tag, _ActiveSelf = inSource._ActiveSelf };
			ioMap[inSource] = go;
			Transform st = inSource.transform, t = go.transform;
			ioMap[st] = t;
			t._Parent = inParent;
			inParent?._Children.Add(t);
			t.localPosition = st.localPosition; t.localRotation = st.localRotation; t.localScale = st.localScale;
			foreach (Component c in inSource._Components)
				if (c && !(c is Transform)) ioMap[c] = go.AddComponentSilently(c.GetType(), -1);
			foreach (Behaviour b in inSource._Components.OfType<Behaviour>().Where(b => b)) ((Behaviour)ioMap[b]).SetEnabledSilently(b.enabled);
			foreach (Transform child in st._Children) Build(child.gameObject, t, ioMap);
			return go;
		}

		// Serialized data (values, serializable classes, lists, arrays) is copied deeply, references into the
		// copied hierarchy are remapped, and other objects (dictionaries, delegates) keep the copy's own.
		static object CopyFields(object inSource, object inTarget, Dictionary<object, object> inMap, int inDepth = 0)
		{
			// Every instance field declared below MonoBehaviour is copied, private fields without
			// SerializeField included, while Unity's Instantiate copies only serialized fields.
			for (Type t = inSource.GetType(); t != null && t != typeof(Object) && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (TryCopy(f.GetValue(inSource), inMap, inDepth, out object value)) f.SetValue(inTarget, value);
			return inTarget;
		}

		static bool TryCopy(object inValue, Dictionary<object, object> inMap, int inDepth, out object outValue)
		{
			outValue = inValue;
			if (inValue == null || inValue is string || inValue.GetType().IsValueType) return true;
			if (inValue is Object) { if (inMap.TryGetValue(inValue, out object mapped)) outValue = mapped; return true; }
			Type t = inValue.GetType();
			if (inDepth > 7) return false;
			if (inValue is Array array)
			{
				Array copy = Array.CreateInstance(t.GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++) if (TryCopy(array.GetValue(i), inMap, inDepth + 1, out object v)) copy.SetValue(v, i);
				outValue = copy;
			}
			else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var list = (IList)Activator.CreateInstance(t);
				foreach (object item in (IList)inValue) list.Add(TryCopy(item, inMap, inDepth + 1, out object v) ? v : null);
				outValue = list;
			}
			else if (t.IsDefined(typeof(SerializableAttribute), false) && t.Namespace?.StartsWith("System") != true)
				outValue = CopyFields(inValue, Activator.CreateInstance(t, true), inMap, inDepth + 1);
			else return false;
			return true;
		}
	}
}
