/*
 * Thin static wrappers for calling static Java methods and reading static fields by class name.
 * They only work on Android, and each call creates its own AndroidJavaClass and disposes it.
 */
using UnityEngine;

public class UnityCallAndroid
{
	//调用无返回值函数
    public static void CallStaticFunction(string javaClassName, string methodName, params object[] args)
    {
        using (AndroidJavaClass javaClass = new AndroidJavaClass(javaClassName))
        {
            // args are passed on unchanged, so their types must match the Java method's signature.
            javaClass.CallStatic(methodName, args);
        }
    }

    //调用有返回值函数
    public static T CallStaticFunction<T>(string javaClassName, string methodName, params object[] args)
    {
        using (AndroidJavaClass javaClass = new AndroidJavaClass(javaClassName))
        {
            return javaClass.CallStatic<T>(methodName, args);
        }
    }

	//获取静态变量
	public static T GetStaticVariable<T>(string javaClassName, string fieldName)
	{
		using (AndroidJavaClass javaClass = new AndroidJavaClass(javaClassName))
		{
			return javaClass.GetStatic<T>(fieldName);
		}
	}
}
