// Stand-in for Unity's Android bridge and for the Java classes that it reaches, which can't run
// here: a Java class is the C# class of the same full name below, its statics read and called by name.
using System;
using System.Reflection;
using UnityEngine;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        internal readonly string className;
        public AndroidJavaObject(string className) => this.className = className;
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }

        Type Java => Type.GetType(className, true);
        public T GetStatic<T>(string fieldName) => (T)Java.GetField(fieldName).GetValue(null);
        public void CallStatic(string methodName, params object[] args) => Call(Java.GetMethod(methodName), null, args);
        internal static void Call(MethodInfo method, object target, object[] args) => method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
    }

    // Java calls an interface's method on the proxy by its name.
    public class AndroidJavaProxy
    {
        public AndroidJavaProxy(string javaInterface)
        {
        }

        public virtual void Invoke(string methodName, object[] args) => AndroidJavaClass.Call(GetType().GetMethod(methodName), this, args);
    }
}

namespace com.unity3d.player
{
    public static class UnityPlayer
    {
        public static AndroidJavaObject currentActivity = new AndroidJavaObject("com.unity3d.player.UnityPlayerActivity");
    }
}

namespace com.apptutti.sdk.extra
{
    public static class ExtraAT
    {
        public static void ext_method_one(AndroidJavaObject activity) => Debug.Log("ExtraAT: ext_method_one on " + activity.className);

        public static void ext_method_two(AndroidJavaObject activity, string key, AndroidJavaProxy listener)
        {
            if (string.IsNullOrEmpty(key)) listener.Invoke("onFailure", new object[] { "no key given" });
            else listener.Invoke("onSuccess", new object[0]);
        }
    }
}
