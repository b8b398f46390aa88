/*--------------------------------------------------------
 * 帮助实现脚本中各个Handler的自动化注册
 *-------------------------------------------------------*/

using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// 框架消息事件的抽象工厂类，需要自动化实例化框架处理事件的类，需要继承此类
/// </summary>
public class AttributeHandler<T>
{
    /// <summary>
    /// Maps each message ID to the single handler instance built by RegisterMsgHandler; the first
    /// type registered for an ID keeps the slot.
    /// </summary>
    protected Dictionary<int, T> mMsgHandlers = new Dictionary<int, T>();

    //注册程序集中附带指定Attribute的所有类，将MessageID作为Key存入，并将此类的实例存入Value中。
    protected void RegisterAttribute(Type attributeType, Assembly InAssembly) {

        // No interface filter is passed, so any non-abstract class in InAssembly marked with
        // attributeType qualifies; attributes on base classes are not counted.
        ClassEnumerator enumerator = new ClassEnumerator(attributeType, null, InAssembly);

        foreach(Type type in enumerator.results) {

            //反射获取符合指定AttributeType的所有Attributes，匹配使用该Value的Key
            HandlerAttribute tempAttribute = Attribute.GetCustomAttribute(type, attributeType, true) as HandlerAttribute;

            // The as-cast gives null when attributeType is not HandlerAttribute or a subclass such
            // as SceneHandlerAttribute, so such types are skipped.
            if (tempAttribute == null || !IsVaildScene(tempAttribute.ID)) {
                continue;
            }

            RegisterMsgHandler(tempAttribute.ID, type);
        }
    }

    /// <summary>
    /// Returns false for exactly the six IDs listed below, so RegisterAttribute never registers
    /// handlers under them; every other ID, including 0 and negatives, passes.
    /// </summary>
    protected bool IsVaildScene(int msgID) {

        if (msgID.Equals(1)
            || msgID.Equals(16)
            || msgID.Equals(17)
            || msgID.Equals(21)
            || msgID.Equals(20)
            || msgID.Equals(2)) {
            return false;
        }
        return true;
    }

    /*--------------------------------------------------------
    * Function：       RegisterMsgHandler
    * Params：         cmdID：作为key
    *                  handler：附带指定Attribute的类，通过无参构造函数实例化后存入Value
    * --------------------------------------------------------*/
    protected void RegisterMsgHandler(int cmdID, Type handler) {

        // The duplicate check runs before construction, so a second type with the same ID is never
        // instantiated.
        if (mMsgHandlers.ContainsKey(cmdID)) {
            DebugHelper.LogWarning(string.Format("重复的事件监听, id={0}", cmdID));
            return;
        }

        Type[] parameterTypes = new Type[0];
        object[] objs = new object[0];

        // The type needs a public parameterless constructor, since GetConstructor returns null
        // without one, and it must be assignable to T or the cast throws InvalidCastException.
        T handle = (T)handler.GetConstructor(parameterTypes).Invoke(objs);
        mMsgHandlers.Add(cmdID, handle);
    }
}
