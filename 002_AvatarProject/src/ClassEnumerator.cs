/*--------------------------------------------------------
 *   这是一个用于自动化注册各类方法, 将指定命令号和响应处理类进行绑定
 *   反射获取程序集中所有附带指定Attribute的类
 * ------------------------------------------------------*/

using System;
using System.Collections.Generic;
using System.Reflection;

/// <summary>
/// Does all its scanning in the constructor: classes carrying AttributeType, optionally also
/// assignable to InterfaceType, are collected into Results, which callers read through results.
/// </summary>
public class ClassEnumerator
{
	private Type AttributeType;
	private Type InterfaceType;

    /// <summary>
    /// Returns the same list instance, not a copy, so callers can change the collected types.
    /// </summary>
    public List<Type> results => Results;

    protected List<Type> Results = new List<Type>(); 

    /// <summary>
    /// When bShouldCrossAssembly is true, InAssembly is ignored and every assembly loaded in the
    /// current AppDomain is scanned.
    /// </summary>
    public ClassEnumerator(Type InAttributeType, Type InInterfaceType, Assembly InAssembly, bool bIgnoreAbstract = true, bool bInheritAttribute = false, bool bShouldCrossAssembly = false)
    {
        AttributeType = InAttributeType;
        InterfaceType = InInterfaceType;
        // Any exception is logged and swallowed, for example one thrown by GetTypes. Results then
        // keeps the types added before the failure, and in a cross-assembly scan the remaining
        // assemblies are skipped.
        try
        {
            if (bShouldCrossAssembly)
            {
                Assembly[] asms = AppDomain.CurrentDomain.GetAssemblies();
                if (asms != null) {
                    for (int i = 0; i < asms.Length; i++) {
                        Assembly asm = asms[i];
                        CheckInAssembly(asm, bIgnoreAbstract, bInheritAttribute);
                    }
                }
            }
            else
            {
                CheckInAssembly(InAssembly, bIgnoreAbstract, bInheritAttribute);
            }
        }
        catch (Exception e)
        {
            DebugHelper.LogError("Error in enumerate classes :" + e.Message);
        }
    }

    // 检查所有Type类型，获取所有附带Attribute的类，并放入Results
    protected void CheckInAssembly(Assembly InAssembly, bool bInIgnoreAbstract, bool bInInheritAttribute) 
    {
        Type[] types = InAssembly.GetTypes();
        if (types != null)
        {
            for (int i = 0; i < types.Length; i++)
            {
                Type type = types[i];
                //判断本type是否会继承自InterfaceType
                if ((InterfaceType == null || InterfaceType.IsAssignableFrom(type)))
                {
                    // In effect, abstract types are included only when bInIgnoreAbstract is false.
                    // Static classes count as abstract in reflection, so the default skips them.
                    if (!bInIgnoreAbstract || (bInIgnoreAbstract && !type.IsAbstract))
                    {
                        // IsClass drops structs, interfaces and enums. bInInheritAttribute decides
                        // whether an attribute declared on a base class counts.
                        if (type.GetCustomAttributes(AttributeType, bInInheritAttribute).Length > 0 && type.IsClass) {
                            Results.Add(type);
                        }
                    }
                }
            }
        }
    }
}
