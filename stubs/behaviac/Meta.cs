// Stand-in for behaviac (behaviour tree runtime): agent metas, the method and property wrappers the generated loader registers, comparers.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace behaviac
{
    /// <summary>Found by reflection and run once before the first tree loads; registers agents' members.</summary>
    public abstract class BehaviorLoader
    {
        public virtual bool Load()
        {
            return true;
        }

        public virtual bool UnLoad()
        {
            return true;
        }
    }

    public interface IInstanceMember
    {
        object GetValueObject(Agent self);
    }

    public interface IMethod
    {
        IMethod Clone();
        void Load(string instance, string[] paramStrs);
        void Run(Agent self);
        /// <summary>The value of the last Run (null for void methods).</summary>
        object GetReturnValue();
    }

    public interface IProperty
    {
        string Name { get; }
        object GetValueObject(Agent self);
        void SetValueObject(Agent self, object value);
        Type ValueType { get; }
    }

    /// <summary>Holds a method's last return value.</summary>
    public class CValue<T>
    {
        public T value;
    }

    /// <summary>A constant parameter, or an agent property named by the parameter text.</summary>
    internal class CParam<T> : IInstanceMember
    {
        private readonly string mText;

        public CParam(string text)
        {
            mText = text;
        }

        public object GetValueObject(Agent self)
        {
            var property = AgentMeta.FindProperty(mText);
            if (property != null)
            {
                return property.GetValueObject(self);
            }
            return AgentMeta.ParseValue(typeof(T), mText);
        }
    }

    public class AgentMeta
    {
        public static uint TotalSignature;
        public static Dictionary<uint, AgentMeta> _AgentMetas_ = new Dictionary<uint, AgentMeta>();
        private static readonly Dictionary<string, Type> sTypes = new Dictionary<string, Type>();

        public uint Signature { get; private set; }
        private readonly Dictionary<uint, IMethod> mMethods = new Dictionary<uint, IMethod>();
        private readonly Dictionary<uint, IProperty> mProperties = new Dictionary<uint, IProperty>();

        public AgentMeta(uint signature)
        {
            Signature = signature;
        }

        public void RegisterMethod(uint id, IMethod method)
        {
            mMethods[id] = method;
        }

        public void RegisterMemberProperty(uint id, IProperty property)
        {
            mProperties[id] = property;
        }

        public static void Register<T>(string typeName)
        {
            sTypes[typeName] = typeof(T);
        }

        public static void UnRegister<T>(string typeName)
        {
            sTypes.Remove(typeName);
        }

        public static Type GetRegisteredType(string typeName)
        {
            Type t;
            sTypes.TryGetValue(typeName, out t);
            return t;
        }

        public static IInstanceMember ParseProperty<T>(string text)
        {
            return new CParam<T>(text);
        }

        /// <summary>A fresh copy of the method registered under this id in any meta; null if none.</summary>
        public static IMethod FindMethod(uint id)
        {
            foreach (var meta in _AgentMetas_.Values)
            {
                IMethod m;
                if (meta.mMethods.TryGetValue(id, out m))
                {
                    return m.Clone();
                }
            }
            return null;
        }

        public static IProperty FindProperty(string name)
        {
            foreach (var meta in _AgentMetas_.Values)
            {
                foreach (var p in meta.mProperties.Values)
                {
                    if (p.Name == name)
                    {
                        return p;
                    }
                }
            }
            return null;
        }

        internal static object ParseValue(Type type, string text)
        {
            if (text == null)
            {
                return null;
            }
            text = text.Trim();
            if (type == typeof(object) || type == typeof(string))
            {
                return text;
            }
            if (type.IsEnum)
            {
                // "BumperCar.ECarState.Tail" or "Tail"
                int dot = text.LastIndexOf('.');
                return Enum.Parse(type, dot >= 0 ? text.Substring(dot + 1) : text);
            }
            if (type == typeof(bool))
            {
                return bool.Parse(text);
            }
            return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }
    }

    public class CMemberProperty<T> : IProperty
    {
        public delegate void SetFunctionPointer(Agent self, T value);
        public delegate T GetFunctionPointer(Agent self);

        private readonly SetFunctionPointer mSetter;
        private readonly GetFunctionPointer mGetter;

        public string Name { get; private set; }
        public Type ValueType { get { return typeof(T); } }

        public CMemberProperty(string name, SetFunctionPointer setter, GetFunctionPointer getter)
        {
            Name = name;
            mSetter = setter;
            mGetter = getter;
        }

        public object GetValueObject(Agent self)
        {
            return mGetter(self);
        }

        public void SetValueObject(Agent self, object value)
        {
            mSetter(self, (T)value);
        }
    }

    /// <summary>Base of a generated void method wrapper.</summary>
    public abstract class CAgentMethodVoidBase : IMethod
    {
        /// <summary>
        /// Load and Clone store and copy this name, but no Run here reads it, so each function runs
        /// on the agent passed to Run. behaviac resolves the instance name to the agent the method
        /// runs on.
        /// </summary>
        protected string _instance = "Self";

        protected CAgentMethodVoidBase()
        {
        }

        protected CAgentMethodVoidBase(CAgentMethodVoidBase rhs)
        {
            _instance = rhs._instance;
        }

        public abstract IMethod Clone();

        public virtual void Load(string instance, string[] paramStrs)
        {
            _instance = instance;
        }

        public abstract void Run(Agent self);

        public object GetReturnValue()
        {
            return null;
        }
    }

    /// <summary>Base of a generated method wrapper with a result kept in _returnValue.</summary>
    public abstract class CAgentMethodBase<R> : IMethod
    {
        /// <summary>
        /// As in the void base, this instance name is kept but not used to choose the agent: Run
        /// always calls the function on the agent it is given.
        /// </summary>
        protected string _instance = "Self";
        protected CValue<R> _returnValue = new CValue<R>();

        protected CAgentMethodBase()
        {
        }

        protected CAgentMethodBase(CAgentMethodBase<R> rhs)
        {
            _instance = rhs._instance;
        }

        public abstract IMethod Clone();

        public virtual void Load(string instance, string[] paramStrs)
        {
            _instance = instance;
        }

        public abstract void Run(Agent self);

        public object GetReturnValue()
        {
            return _returnValue.value;
        }
    }

    public class CAgentMethodVoid : CAgentMethodVoidBase
    {
        public delegate void FunctionPointer(Agent self);
        private readonly FunctionPointer mFn;

        public CAgentMethodVoid(FunctionPointer fn)
        {
            mFn = fn;
        }

        public override IMethod Clone()
        {
            return new CAgentMethodVoid(mFn) { _instance = _instance };
        }

        public override void Run(Agent self)
        {
            mFn(self);
        }
    }

    public class CAgentMethodVoid<P1> : CAgentMethodVoidBase
    {
        public delegate void FunctionPointer(Agent self, P1 p1);
        private readonly FunctionPointer mFn;
        private IInstanceMember mP1;

        public CAgentMethodVoid(FunctionPointer fn)
        {
            mFn = fn;
        }

        public override IMethod Clone()
        {
            return new CAgentMethodVoid<P1>(mFn) { _instance = _instance, mP1 = mP1 };
        }

        public override void Load(string instance, string[] paramStrs)
        {
            base.Load(instance, paramStrs);
            mP1 = AgentMeta.ParseProperty<P1>(paramStrs[0]);
        }

        public override void Run(Agent self)
        {
            mFn(self, (P1)mP1.GetValueObject(self));
        }
    }

    public class CAgentMethod<R> : CAgentMethodBase<R>
    {
        public delegate R FunctionPointer(Agent self);
        private readonly FunctionPointer mFn;

        public CAgentMethod(FunctionPointer fn)
        {
            mFn = fn;
        }

        public override IMethod Clone()
        {
            return new CAgentMethod<R>(mFn) { _instance = _instance };
        }

        public override void Run(Agent self)
        {
            _returnValue.value = mFn(self);
        }
    }

    public class CAgentStaticMethodVoid<P1> : CAgentMethodVoidBase
    {
        public delegate void FunctionPointer(P1 p1);
        private readonly FunctionPointer mFn;
        private IInstanceMember mP1;

        public CAgentStaticMethodVoid(FunctionPointer fn)
        {
            mFn = fn;
        }

        public override IMethod Clone()
        {
            return new CAgentStaticMethodVoid<P1>(mFn) { _instance = _instance, mP1 = mP1 };
        }

        public override void Load(string instance, string[] paramStrs)
        {
            base.Load(instance, paramStrs);
            mP1 = AgentMeta.ParseProperty<P1>(paramStrs[0]);
        }

        public override void Run(Agent self)
        {
            mFn((P1)mP1.GetValueObject(self));
        }
    }

    /// <summary>Compares two values of one type for the tree's conditions.</summary>
    public interface ICompareValue
    {
        bool Compare(object lhs, object rhs, string op);
    }

    public abstract class ICompareValue<T> : ICompareValue
    {
        public abstract bool Equal(T lhs, T rhs);
        public abstract bool NotEqual(T lhs, T rhs);
        public abstract bool Greater(T lhs, T rhs);
        public abstract bool GreaterEqual(T lhs, T rhs);
        public abstract bool Less(T lhs, T rhs);
        public abstract bool LessEqual(T lhs, T rhs);

        public bool Compare(object lhs, object rhs, string op)
        {
            T l = (T)lhs;
            T r = (T)rhs;
            switch (op)
            {
                case "Equal": return Equal(l, r);
                case "NotEqual": return NotEqual(l, r);
                case "Greater": return Greater(l, r);
                case "GreaterEqual": return GreaterEqual(l, r);
                case "Less": return Less(l, r);
                case "LessEqual": return LessEqual(l, r);
            }
            throw new ArgumentException("unknown operator " + op);
        }
    }

    public static class ComparerRegister
    {
        private static readonly Dictionary<Type, ICompareValue> sComparers = new Dictionary<Type, ICompareValue>();

        public static void RegisterType<T, TCompare>() where TCompare : ICompareValue<T>, new()
        {
            sComparers[typeof(T)] = new TCompare();
        }

        /// <summary>The registered comparer for the type; else a comparer by IComparable/Equals.</summary>
        public static bool Compare(Type type, object lhs, object rhs, string op)
        {
            ICompareValue comparer;
            if (sComparers.TryGetValue(type, out comparer))
            {
                return comparer.Compare(lhs, rhs, op);
            }
            int c = op == "Equal" || op == "NotEqual" ? (Equals(lhs, rhs) ? 0 : 1) : Comparer<object>.Default.Compare(lhs, rhs);
            switch (op)
            {
                case "Equal": return c == 0;
                case "NotEqual": return c != 0;
                case "Greater": return c > 0;
                case "GreaterEqual": return c >= 0;
                case "Less": return c < 0;
                case "LessEqual": return c <= 0;
            }
            throw new ArgumentException("unknown operator " + op);
        }
    }
}
