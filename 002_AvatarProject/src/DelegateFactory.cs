/*
 * Wraps a Lua function as a typed C# delegate. CreateDelegate first looks in a cache keyed by
 * delegate type, function and self. On a miss it builds the delegate with a creator from dict, or
 * with a compiled expression tree for any unregistered type. Both paths end in Invoke, which puts
 * self in front of the arguments and calls the function with the expected return type.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Reflection;
using LuaInterface;

/// <summary>
/// Turns a Lua function (optionally with a self table, called as self:func(...)) into a C#
/// delegate of the type a binding asks for. One delegate is made per function, self and type and
/// then reused, so removing a handler with the same Lua function finds the one that was added.
/// </summary>
public static class DelegateFactory
{
    /// <summary>
    /// Builds a delegate for func and self; CreateDelegate always passes true for flag, and the
    /// registered creators ignore it.
    /// </summary>
    public delegate Delegate DelegateCreate(LuaFunction func, LuaTable self, bool flag);

    public static Dictionary<Type, DelegateCreate> dict = new Dictionary<Type, DelegateCreate>();

    /// <summary>
    /// Register clears dict but not this cache, so delegates already built keep being returned.
    /// </summary>
    static readonly Dictionary<DelegateKey, Delegate> cache = new Dictionary<DelegateKey, Delegate>();

    struct DelegateKey : IEquatable<DelegateKey>
    {
        public Type type;
        public LuaFunction func;
        public LuaTable self;

        public bool Equals(DelegateKey other)
        {
            // Function and self compare by reference, ignoring any Equals override, so only the
            // very same LuaFunction and LuaTable objects find a cached delegate.
            return type == other.type && ReferenceEquals(func, other.func) && ReferenceEquals(self, other.self);
        }

        public override int GetHashCode()
        {
            // Hashes by identity to agree with Equals; a null self adds 0.
            return type.GetHashCode() ^ System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(func)
                ^ (self == null ? 0 : System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(self));
        }
    }

    static DelegateFactory()
    {
        Init();
    }

    public static void Init()
    {
        Register();
    }

    /// <summary>The delegate types the bindings take from Lua.</summary>
    public static void Register()
    {
        dict.Clear();
        dict[typeof(System.Action)] = (f, s, flag) => new System.Action(() => Call(f, s));
        dict[typeof(System.Action<int>)] = (f, s, flag) => new System.Action<int>(a => Call(f, s, a));
        dict[typeof(System.Action<float>)] = (f, s, flag) => new System.Action<float>(a => Call(f, s, a));
        dict[typeof(System.Action<string>)] = (f, s, flag) => new System.Action<string>(a => Call(f, s, a));
        dict[typeof(System.Action<string, string>)] = (f, s, flag) => new System.Action<string, string>((a, b) => Call(f, s, a, b));
        dict[typeof(System.Action<UserInfo>)] = (f, s, flag) => new System.Action<UserInfo>(a => Call(f, s, a));
        dict[typeof(System.EventHandler)] = (f, s, flag) => new System.EventHandler((a, b) => Call(f, s, a, b));
        // The one creator with a result: Invoke asks for an int, and the object it returns is
        // unboxed to int.
        dict[typeof(System.Func<int>)] = (f, s, flag) => new System.Func<int>(() => (int)Invoke(f, s, typeof(int)));
        dict[typeof(cn.rongcloud.sdk.CallBackData)] = (f, s, flag) => new cn.rongcloud.sdk.CallBackData(a => Call(f, s, a));
        dict[typeof(cn.rongcloud.sdk.ReceiveDelegate)] = (f, s, flag) => new cn.rongcloud.sdk.ReceiveDelegate((a, b) => Call(f, s, a, b));
        dict[typeof(System.Action<cn.rongcloud.sdk.ChatRoomInfo>)] = (f, s, flag) => new System.Action<cn.rongcloud.sdk.ChatRoomInfo>(a => Call(f, s, a));
        // EventManager's delegates and NativeMsgManager.SetStartAudioMixingDel go through the
        // general builder in CreateByExpression.
    }

    static void Call(LuaFunction func, LuaTable self, params object[] args)
    {
        Invoke(func, self, typeof(void), args);
    }

    static object Invoke(LuaFunction func, LuaTable self, Type returnType, params object[] args)
    {
        if (self != null)
        {
            // Example: self T with args (3, "a") becomes [T, 3, "a"], the same call Lua's
            // self:func(3, "a") makes.
            object[] withSelf = new object[args.Length + 1];
            withSelf[0] = self;
            Array.Copy(args, 0, withSelf, 1, args.Length);
            args = withSelf;
        }
        return func.InvokeArgs(returnType, args);
    }

    public static Delegate CreateDelegate(Type t, LuaFunction func = null)
    {
        return CreateDelegate(t, func, null);
    }

    public static Delegate CreateDelegate(Type t, LuaFunction func, LuaTable self)
    {
        // No function means no delegate, and the null is not cached.
        if (func == null)
        {
            return null;
        }
        DelegateKey key = new DelegateKey { type = t, func = func, self = self };
        Delegate d;
        if (cache.TryGetValue(key, out d))
        {
            return d;
        }
        DelegateCreate create;
        if (dict.TryGetValue(t, out create))
        {
            d = create(func, self, true);
        }
        else
        {
            d = CreateByExpression(t, func, self);
        }
        // Stored after either path, so the next request for the same type, function and self gets
        // this instance back.
        cache[key] = d;
        return d;
    }

    /// <summary>
    /// Holds what the compiled lambda needs: the lambda embeds this object as a constant and calls
    /// its Invoke with the boxed arguments.
    /// </summary>
    sealed class Invoker
    {
        public LuaFunction func;
        public LuaTable self;
        public Type returnType;

        public object Invoke(object[] args)
        {
            return DelegateFactory.Invoke(func, self, returnType, args);
        }
    }

    /// <summary>Any other delegate type: a lambda of its signature that passes its arguments on.</summary>
    static Delegate CreateByExpression(Type t, LuaFunction func, LuaTable self)
    {
        // Every delegate type has an Invoke method, and its parameters and return type give the
        // lambda's signature.
        MethodInfo invoke = t.GetMethod("Invoke");
        ParameterInfo[] ps = invoke.GetParameters();
        ParameterExpression[] parameters = new ParameterExpression[ps.Length];
        Expression[] boxed = new Expression[ps.Length];
        for (int i = 0; i < ps.Length; i++)
        {
            parameters[i] = Expression.Parameter(ps[i].ParameterType, ps[i].Name);
            // Value-type parameters are boxed here so all arguments fit one object[].
            boxed[i] = Expression.Convert(parameters[i], typeof(object));
        }
        Invoker invoker = new Invoker { func = func, self = self, returnType = invoke.ReturnType };
        Expression call = Expression.Call(Expression.Constant(invoker), typeof(Invoker).GetMethod("Invoke"),
            Expression.NewArrayInit(typeof(object), boxed));
        // Example: for Func<int, bool> the body is (int p) => (bool)invoker.Invoke(new object[] {
        // (object)p }); for a void delegate the call sits in a void Block, so its result is
        // dropped.
        Expression body = invoke.ReturnType == typeof(void) ? (Expression)Expression.Block(typeof(void), call)
            : Expression.Convert(call, invoke.ReturnType);
        return Expression.Lambda(t, body, parameters).Compile();
    }
}
