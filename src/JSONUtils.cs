/*
 * Maps objects to SimpleJSON trees and back by reflection, matching JSON keys to the names of
 * public instance fields and properties. Loading walks the JSON keys and sets each matching member
 * through ReadValue, which recurses into nested objects, lists and dictionaries. Saving walks the
 * members and builds nodes through WriteValue, which recurses the same way. Enums travel as their
 * names, and Vector3 as an x/y/z object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using SimpleJSON;

/// <summary>
/// Copies public fields and properties (private setters too) between objects and JSON by name
/// ([NonSerialized] fields are not written). ReadValue and WriteValue convert one value, lists
/// and dictionaries too.
/// </summary>
public static class JSONUtils
{
    private const BindingFlags _PublicMembers = BindingFlags.Instance | BindingFlags.Public;

    /// <summary>
    /// Keys with no matching field or settable property are skipped.
    /// </summary>
    public static void LoadFieldsAndPropertiesFromJSON<T>(T inObject, JSONClass inJSON)
    {
        // Matches against the declared type T, not inObject's runtime type; saving does the same.
        LoadObject(inObject, typeof(T), inJSON);
    }

    public static void SetNodeFromPublicFieldsAndProperties<T>(JSONClass inNode, T inObject)
    {
        SetNode(inNode, typeof(T), inObject);
    }

    private static void LoadObject(object inObject, Type inType, JSONClass inJSON)
    {
        foreach (KeyValuePair<string, JSONNode> p in inJSON)
        {
            // A field wins over a property of the same name, and the key must match the member
            // name's case exactly.
            FieldInfo field = inType.GetField(p.Key, _PublicMembers);
            if (field != null)
            {
                field.SetValue(inObject, ReadValue(field.FieldType, p.Value));
                continue;
            }
            PropertyInfo property = inType.GetProperty(p.Key, _PublicMembers);
            if (property != null && property.CanWrite && property.GetIndexParameters().Length == 0)
            {
                property.SetValue(inObject, ReadValue(property.PropertyType, p.Value), null);
            }
        }
    }

    public static T ReadValue<T>(JSONNode inNode)
    {
        return (T)ReadValue(typeof(T), inNode);
    }

    private static object ReadValue(Type inType, JSONNode inNode)
    {
        // Asking for a JSONNode type returns the node itself, unconverted.
        if (inType.IsInstanceOfType(inNode)) return inNode;
        // A missing node, or one whose Value is null, gives the type's default: 0, false or null.
        if (inNode == null || inNode.Value == null) return inType.IsValueType ? Activator.CreateInstance(inType) : null;
        if (inType == typeof(string)) return inNode.Value;
        // Enum names are parsed case-sensitively, and a name that is not in the enum throws
        // ArgumentException.
        if (inType.IsEnum) return Enum.Parse(inType, inNode.Value);
        if (inType == typeof(bool)) return inNode.AsBool;
        // Text is parsed with the invariant culture, so "1.5" reads as 1.5 on any device locale;
        // text that does not parse throws.
        if (inType.IsPrimitive) return Convert.ChangeType(inNode.Value, inType, CultureInfo.InvariantCulture);
        if (inType == typeof(Vector3)) return new Vector3(inNode["x"].AsFloat, inNode["y"].AsFloat, inNode["z"].AsFloat);
        if (typeof(IDictionary).IsAssignableFrom(inType))
        {
            IDictionary dictionary = (IDictionary)Activator.CreateInstance(inType);
            // Expects a generic dictionary. types[0] is the key type, read from the JSON key
            // string, so key "3" in a Dictionary<int, string> becomes 3.
            Type[] types = inType.GetGenericArguments();
            foreach (KeyValuePair<string, JSONNode> p in inNode.AsObject)
            {
                dictionary.Add(ReadValue(types[0], p.Key), ReadValue(types[1], p.Value));
            }
            return dictionary;
        }
        if (inType.IsGenericType && inType.GetGenericTypeDefinition() == typeof(List<>))
        {
            IList list = (IList)Activator.CreateInstance(inType);
            Type itemType = inType.GetGenericArguments()[0];
            foreach (JSONNode item in inNode.AsArray)
            {
                list.Add(ReadValue(itemType, item));
            }
            return list;
        }
        // Any other type is built through its parameterless constructor, which may be non-public,
        // and is filled from the node's keys. A type without such a constructor throws.
        object value = Activator.CreateInstance(inType, true);
        LoadObject(value, inType, inNode.AsObject);
        return value;
    }

    private static void SetNode(JSONClass inNode, Type inType, object inObject)
    {
        foreach (FieldInfo field in inType.GetFields(_PublicMembers))
        {
            if (!field.IsDefined(typeof(NonSerializedAttribute), false))
            {
                inNode[field.Name] = WriteValue(field.GetValue(inObject));
            }
        }
        foreach (PropertyInfo property in inType.GetProperties(_PublicMembers))
        {
            // Only properties that can be both read and written are saved, which matches what
            // LoadObject can set back.
            if (property.CanRead && property.CanWrite && property.GetIndexParameters().Length == 0)
            {
                inNode[property.Name] = WriteValue(property.GetValue(inObject, null));
            }
        }
    }

    public static JSONNode WriteValue(object inValue)
    {
        // Null becomes a JSONData holding a null string; ReadValue turns that back into the type's
        // default.
        if (inValue == null) return new JSONData((string)null);
        if (inValue is JSONNode) return (JSONNode)inValue;
        if (inValue is string || inValue is Enum) return new JSONData(inValue.ToString());
        if (inValue is bool) return new JSONData((bool)inValue);
        if (inValue is float) return new JSONData((float)inValue);
        if (inValue is double) return new JSONData((double)inValue);
        // Any remaining primitive, such as int, long, byte or char, is stored as a long through
        // Convert.ToInt64.
        if (inValue.GetType().IsPrimitive) return new JSONData(Convert.ToInt64(inValue));
        if (inValue is Vector3)
        {
            Vector3 vector = (Vector3)inValue;
            JSONClass vectorNode = new JSONClass();
            vectorNode["x"] = new JSONData(vector.x);
            vectorNode["y"] = new JSONData(vector.y);
            vectorNode["z"] = new JSONData(vector.z);
            return vectorNode;
        }
        if (inValue is IDictionary)
        {
            JSONClass dictionaryNode = new JSONClass();
            foreach (DictionaryEntry entry in (IDictionary)inValue)
            {
                // Keys are written with ToString(), so an int key of 3 becomes "3" and is parsed
                // back through the key type when loaded.
                dictionaryNode[entry.Key.ToString()] = WriteValue(entry.Value);
            }
            return dictionaryNode;
        }
        if (inValue is IList)
        {
            JSONArray array = new JSONArray();
            foreach (object item in (IList)inValue)
            {
                array.Add(WriteValue(item));
            }
            return array;
        }
        JSONClass node = new JSONClass();
        SetNode(node, inValue.GetType(), inValue);
        return node;
    }
}
