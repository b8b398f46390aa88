/*
 * Repeats the serialization contract and delegate set under FairyGUI.EB, as types separate from
 * the EB namespace ones.
 */
namespace FairyGUI.EB
{
    using System;
    using UnityEngine;

    public interface ISerializable
    {
        object Serialize();
        void Deserialize(object src);
    }

    /// <summary>
    /// Code that imports both FairyGUI.EB and System must qualify Action and Predicate.
    /// </summary>
    public delegate void Action();
    public delegate void Action<T>(T obj);
    public delegate void Action<T, U>(T obj, U obj1);
    public delegate void Action<T, U, V>(T obj, U obj1, V obj2);
    public delegate void Action<T, U, V, X>(T obj, U obj1, V obj2, X obj3);

    public delegate R Function<R>();
    public delegate R Function<R, A1>(A1 a1);
    public delegate R Function<R, A1, A2>(A1 a1, A2 a2);
    public delegate R Function<R, A1, A2, A3>(A1 a1, A2 a2, A3 a3);

    public delegate bool Predicate<T>(T obj);
}
