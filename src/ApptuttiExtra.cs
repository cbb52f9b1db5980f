/*
 * Calls static methods on an Android Java class, passing the current Unity activity each time.
 * Extra_Method_Two also passes a key and an ExtraListener. ExtraListener is an AndroidJavaProxy
 * for a Java listener interface, so Java's onSuccess and onFailure calls reach the C# delegates it
 * holds.
 */
using System;
using UnityEngine;

public class ApptuttiExtra
{
    public static void Extra_Method_One()
    {
        AndroidJavaObject activity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
        new AndroidJavaClass("com.apptutti.sdk.extra.ExtraAT").CallStatic("ext_method_one", activity);
    }

    public static void Extra_Method_Two(string key, ExtraListener extraListener)
    {
        AndroidJavaObject activity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
        // A new proxy is built from the caller's delegates. The failure lambda reads
        // extraListener.onFailureAction only when Java reports a failure, not at call time.
        new AndroidJavaClass("com.apptutti.sdk.extra.ExtraAT").CallStatic("ext_method_two", activity, key, new ExtraListener(extraListener.onSuccessAction, message => extraListener.onFailureAction(message)));
    }

    public static void Extra_Method_Three()
    {
    }

    public static void Extra_Method_Four()
    {
    }
}

public class ExtraListener : AndroidJavaProxy
{
    internal Action onSuccessAction;
    internal Action<string> onFailureAction;

    public ExtraListener(Action onSuccessAction, Action<string> onFailureAction) : base("com.apptutti.sdk.extra.ExtraListener")
    {
        this.onSuccessAction = onSuccessAction;
        this.onFailureAction = onFailureAction;
    }

    /// <summary>
    /// The name and parameters must match the Java interface method, because AndroidJavaProxy
    /// dispatches Java calls by method name.
    /// </summary>
    public void onSuccess()
    {
        onSuccessAction();
    }

    public void onFailure(string message)
    {
        onFailureAction(message);
    }
}
