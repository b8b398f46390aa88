/*
 * Declares a serialize/deserialize contract and custom Action, Function and Predicate delegates
 * taking up to four arguments.
 */
namespace EB
{
    using System;
    using System.Runtime.CompilerServices;
    using UnityEngine;

    public interface ISerializable
    {
        object Serialize();
        void Deserialize(object src);
    }

    /// <summary>
    /// These share names with System delegates; when both namespaces are imported, unqualified uses
    /// become ambiguous.
    /// </summary>
    public delegate void Action();
    public delegate void Action<T>(T obj);
    public delegate void Action<T, U>(T obj, U obj1);
    public delegate void Action<T, U, V>(T obj, U obj1, V obj2);
    public delegate void Action<T, U, V, X>(T obj, U obj1, V obj2, X obj3);
    
    /// <summary>
    /// The return type R comes first, then the argument types.
    /// </summary>
    public delegate R Function<R>();
    public delegate R Function<R, A1>(A1 a1);
    public delegate R Function<R, A1, A2>(A1 a1, A2 a2);
    public delegate R Function<R, A1, A2, A3>(A1 a1, A2 a2, A3 a3);
    
    public delegate bool Predicate<T>(T obj);
}
