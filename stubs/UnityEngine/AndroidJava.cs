/*
 * Stand-in for Unity's bridge to Java, AndroidJavaClass: the Java class is played by a C# static
 * class whose full name is the Java class name (stubs/Android, e.g. com.AlsaVex.SDK.UnityConnect),
 * looked up in the stand-ins' own assembly, then in every loaded assembly. CallStatic runs its static
 * method of that name with the arguments, GetStatic reads its static field or property. A missing
 * class or member throws AndroidJavaException, as a missing Java one does.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	public class AndroidJavaException : Exception
	{
		public AndroidJavaException(string message) : base(message) { }
	}

	public class AndroidJavaClass : IDisposable
	{
		const BindingFlags Static = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
		readonly Type type;

		public AndroidJavaClass(string className)
		{
			type = typeof(AndroidJavaClass).Assembly.GetType(className) ?? AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(className)).FirstOrDefault(t => t != null)
				?? throw new AndroidJavaException("java.lang.ClassNotFoundException: " + className);
		}

		public void CallStatic(string methodName, params object[] args) => Call(methodName, args);

		public ReturnType CallStatic<ReturnType>(string methodName, params object[] args) => Convert<ReturnType>(Call(methodName, args));

		public FieldType GetStatic<FieldType>(string fieldName)
		{
			FieldInfo f = type.GetField(fieldName, Static);
			PropertyInfo p = f == null ? type.GetProperty(fieldName, Static) : null;
			if (f == null && p == null) throw new AndroidJavaException("java.lang.NoSuchFieldError: " + type.FullName + "." + fieldName);
			return Convert<FieldType>(f != null ? f.GetValue(null) : p.GetValue(null));
		}

		object Call(string methodName, object[] args)
		{
			args ??= new object[0];
			MethodInfo m = type.GetMethods(Static).FirstOrDefault(x => x.Name == methodName && x.GetParameters().Length == args.Length)
				?? throw new AndroidJavaException("java.lang.NoSuchMethodError: " + type.FullName + "." + methodName);
			try { return m.Invoke(null, args); }
			catch (TargetInvocationException e) { ExceptionDispatchInfo.Throw(e.InnerException); throw; }
		}

		static T Convert<T>(object value) => value == null || value is T ? (T)value : (T)System.Convert.ChangeType(value, typeof(T));

		public void Dispose() { }
	}
}
