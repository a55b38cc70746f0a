// Stand-in for Unity's Java bridge and the Android activity behind it (no Java VM here): a call on
// a Java object is recorded and logged, and answers nothing; off Android the bridge throws. Below
// it, a stand-in for the Android permissions plugin.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        public static readonly List<string> calls = new List<string>();
        readonly string name;

        public AndroidJavaObject(string name)
        {
            if (Application.platform != RuntimePlatform.Android)
                throw new Exception("The Java bridge runs only on Android");
            this.name = name;
        }

        public T GetStatic<T>(string fieldName) => (T)(object)new AndroidJavaObject(fieldName);

        public void Call(string methodName, params object[] args)
        {
            calls.Add(methodName);
            Console.WriteLine("[android] " + name + "." + methodName + "()");
        }

        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}

/// <summary>The permission dialog's answer; this stand-in's user always taps Allow.</summary>
public class AndroidPermissionCallback
{
    internal readonly Action<string> onGranted;

    public AndroidPermissionCallback(Action<string> onGranted, Action<string> onDenied)
    {
        this.onGranted = onGranted;
    }
}

/// <summary>Keeps which permissions are granted; a request grants each and reports it.</summary>
public static class AndroidPermissionsManager
{
    internal static readonly HashSet<string> granted = new HashSet<string>();

    public static bool IsPermissionGranted(string permissionName) => granted.Contains(permissionName);

    public static void RequestPermission(string[] permissionNames, AndroidPermissionCallback callback)
    {
        foreach (string permissionName in permissionNames)
        {
            granted.Add(permissionName);
            callback.onGranted(permissionName);
        }
    }
}
