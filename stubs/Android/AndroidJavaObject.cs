// Stand-in for UnityEngine.AndroidJavaObject / AndroidJavaClass (Android JNI bridge): calls go to AndroidHostStandIn.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        public string ClassName { get; private set; }
        public object[] ConstructorArgs { get; private set; }

        /// <summary>
        /// Unlike Unity, which creates the Java object through JNI here, this stub only stores the
        /// class name and arguments.
        /// </summary>
        public AndroidJavaObject(string className, params object[] args)
        {
            ClassName = className;
            ConstructorArgs = args;
        }

        public void Call(string methodName, params object[] args)
        {
            AndroidHostStandIn.Call(ClassName, methodName, args, false, typeof(void));
        }

        public T Call<T>(string methodName, params object[] args)
        {
            return (T)AndroidHostStandIn.Call(ClassName, methodName, args, false, typeof(T));
        }

        public void CallStatic(string methodName, params object[] args)
        {
            AndroidHostStandIn.Call(ClassName, methodName, args, true, typeof(void));
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            return (T)AndroidHostStandIn.Call(ClassName, methodName, args, true, typeof(T));
        }

        public T Get<T>(string fieldName)
        {
            return (T)AndroidHostStandIn.Call(ClassName, fieldName, null, false, typeof(T));
        }

        public T GetStatic<T>(string fieldName)
        {
            return (T)AndroidHostStandIn.Call(ClassName, fieldName, null, true, typeof(T));
        }

        /// <summary>
        /// Empty in this stub, whereas Unity's Dispose releases the Java object's reference.
        /// </summary>
        public void Dispose()
        {
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}
