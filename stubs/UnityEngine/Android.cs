// Stand-in for Unity's AndroidJavaClass/AndroidJavaObject: a device stand-in that records every call and returns neutral values (or what the host put in Engine.AndroidReturns).
using System;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		readonly string m_ClassName;

		public AndroidJavaObject(string className, params object[] args)
		{
			m_ClassName = className;
			Record("<init>", args, false);
		}

		// a class reference, or an object handed back by a call: nothing constructed
		protected AndroidJavaObject(string className, bool reference) { m_ClassName = className; }

		void Record(string method, object[] args, bool isStatic)
		{
			Engine.AndroidCalls.Add(new AndroidCall { ClassName = m_ClassName, Method = method, Args = args ?? new object[0], Static = isStatic });
		}

		T Result<T>(string method)
		{
			object v;
			if (Engine.AndroidReturns.TryGetValue(method, out v))
			{
				if (v == null || v is T) return (T)v;
				return (T)Convert.ChangeType(v, typeof(T));
			}
			if (typeof(T) == typeof(string)) return (T)(object)"";
			if (typeof(AndroidJavaObject).IsAssignableFrom(typeof(T))) return (T)(object)new AndroidJavaObject(m_ClassName + "." + method, true);
			return default(T);
		}

		public void Call(string methodName, params object[] args) { Record(methodName, args, false); }
		public T Call<T>(string methodName, params object[] args) { Record(methodName, args, false); return Result<T>(methodName); }
		public void CallStatic(string methodName, params object[] args) { Record(methodName, args, true); }
		public T CallStatic<T>(string methodName, params object[] args) { Record(methodName, args, true); return Result<T>(methodName); }
		public T Get<T>(string fieldName) { Record(fieldName, null, false); return Result<T>(fieldName); }
		public T GetStatic<T>(string fieldName) { Record(fieldName, null, true); return Result<T>(fieldName); }

		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className, true) { }
	}
}
