// Stand-in for UnityEngine.AndroidJavaProxy (a C# object implementing a Java interface of the host).
using System;
using System.Reflection;

namespace UnityEngine
{
    public class AndroidJavaProxy
    {
        /// <summary>The Java interface name the proxy implements.</summary>
        public readonly string javaInterface;

        public AndroidJavaProxy(string javaInterface)
        {
            this.javaInterface = javaInterface;
            AndroidHostStandIn.AddProxy(this);
        }

        /// <summary>
        /// The host calling an interface method: dispatched by name to the C# method with that name and argument
        /// count; arguments are converted to the parameter types (so JSON text or numbers from a host line fit).
        /// </summary>
        public virtual object Invoke(string methodName, object[] args)
        {
            args = args ?? new object[0];
            foreach (var m in GetType().GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance))
            {
                if (m.Name != methodName)
                    continue;
                var ps = m.GetParameters();
                if (ps.Length != args.Length)
                    continue;
                var converted = new object[args.Length];
                bool ok = true;
                for (int i = 0; i < ps.Length && ok; i++)
                    ok = TryConvert(args[i], ps[i].ParameterType, out converted[i]);
                if (!ok)
                    continue;
                try
                {
                    return m.Invoke(this, converted);
                }
                catch (TargetInvocationException e)
                {
                    System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                }
            }
            throw new MissingMethodException(GetType().FullName, methodName);
        }

        private static bool TryConvert(object value, Type t, out object result)
        {
            result = null;
            if (value == null)
                return !t.IsValueType;
            if (t.IsInstanceOfType(value))
            {
                result = value;
                return true;
            }
            try
            {
                if (t.IsEnum)
                    result = Enum.ToObject(t, System.Convert.ToInt64(value, System.Globalization.CultureInfo.InvariantCulture));
                else if (t == typeof(string))
                    result = System.Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);
                else
                    result = System.Convert.ChangeType(value, t, System.Globalization.CultureInfo.InvariantCulture);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
