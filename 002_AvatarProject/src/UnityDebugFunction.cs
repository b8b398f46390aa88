/*
 * Cdecl callback that receives a log message marshaled as an ANSI C string.
 */
using System.Runtime.InteropServices;
using UnityEngine;

[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
public delegate void UnityDebug([MarshalAs(UnmanagedType.LPStr)] string log);
