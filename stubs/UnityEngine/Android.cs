// Stand-in for Unity's Android bridge: calls are recorded and answer the return type's default.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AndroidCall
	{
		public string ClassName, Method;
		public object[] Args;
		public bool IsStatic;
	}

	public class AndroidJavaObject : IDisposable
	{
		public static List<AndroidCall> Calls { get; } = new List<AndroidCall>();
		// A test may answer a call in the device's place; null means the return type's default.
		public static Func<AndroidCall, object> Answer;
		readonly string _ClassName;

		public AndroidJavaObject(string inClassName) { _ClassName = inClassName; }

		object Record(string inMethod, object[] inArgs, bool inStatic, Type inReturn)
		{
			var call = new AndroidCall { ClassName = _ClassName, Method = inMethod, Args = inArgs ?? new object[0], IsStatic = inStatic };
			Calls.Add(call);
			object answer = Answer?.Invoke(call);
			if (answer != null || inReturn == null) return answer;
			// An object-returning call gets an object of the same class, so chained calls are recorded too.
			if (inReturn == typeof(AndroidJavaObject)) return new AndroidJavaObject(_ClassName);
			return inReturn.IsValueType ? Activator.CreateInstance(inReturn) : null;
		}

		public void Call(string inMethod, params object[] inArgs) { Record(inMethod, inArgs, false, null); }
		public T Call<T>(string inMethod, params object[] inArgs) { return (T)Record(inMethod, inArgs, false, typeof(T)); }
		public T CallStatic<T>(string inMethod, params object[] inArgs) { return (T)Record(inMethod, inArgs, true, typeof(T)); }
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string inClassName) : base(inClassName) { }
	}
}
