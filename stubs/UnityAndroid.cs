// Stand-in for Unity's Android interop: AndroidJavaClass and AndroidJavaObject reach the C# class
// of the Java class's full name by reflection, and UnityPlayer carries messages from Java code to
// GameObjects, delivered at the next frame.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        readonly Type type;

        readonly object instance;

        internal AndroidJavaObject(Type type, object instance)
        {
            this.type = type;
            this.instance = instance;
        }

        public void Call(string methodName, params object[] args)
        {
            Invoke(methodName, args);
        }

        public T Call<T>(string methodName, params object[] args)
        {
            return (T)Invoke(methodName, args);
        }

        protected object Invoke(string methodName, object[] args)
        {
            // A method is found by name only, not by a JNI signature built from the arguments as
            // in Unity, and its exceptions pass out unwrapped instead of as AndroidJavaException.
            object result = type.GetMethod(methodName).Invoke(instance, BindingFlags.DoNotWrapExceptions, null, args, null);
            return result == null || result.GetType().IsPrimitive || result is string ? result : new AndroidJavaObject(result.GetType(), result);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(Type.GetType(className, true), null)
        {
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            return (T)Invoke(methodName, args);
        }
    }
}

namespace com.unity3d.player
{
    public static class UnityPlayer
    {
        static readonly Queue<string[]> messages = new Queue<string[]>();

        public static void UnitySendMessage(string gameObjectName, string methodName, string message)
        {
            messages.Enqueue(new[] { gameObjectName, methodName, message });
        }

        internal static void Deliver()
        {
            while (messages.Count > 0)
            {
                string[] m = messages.Dequeue();
                UnityEngine.GameObject.Find(m[0])?.SendMessage(m[1], m[2]);
            }
        }
    }
}
