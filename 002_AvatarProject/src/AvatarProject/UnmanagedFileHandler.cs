/*
 * Copies bytes between managed arrays and unmanaged memory with Marshal.
 */
using System;
using UnityEngine;
using System.Runtime.InteropServices;

namespace AvatarProject
{
    public class UnmanagedFileHandler
    {
        /// <summary>
        /// copy cursor in native to a byte array
        /// </summary>
        /// <param name="add">native address</param>
        /// <param name="len">array length</param>
        public static byte[] ReadBytesFromPointer(long add, long len)
        {
            // Reads len bytes from the native address into a new array; the native memory itself
            // is not freed here.
            byte[] arr = new byte[len];
           
            Marshal.Copy(new IntPtr(add), arr, 0, (int)len);
            return arr;
        }

        /// <summary>
        /// The unmanaged buffer exists only during the callback and is freed as soon as the
        /// callback returns, so the callback must not keep the pointer. Null or empty input logs an
        /// error and never calls the callback.
        /// </summary>
        public static void CopyByteArrayToPointer(byte[] data,Action<IntPtr, int> callback)
        {
            if (data==null || data.Length == 0)
            {
                DebugHelper.LogError("the array you want to covert is null or empty");
                return;
            }
            IntPtr jsonBodyPtr = Marshal.AllocHGlobal(data.Length);
            Marshal.Copy(data, 0, jsonBodyPtr, data.Length);
            callback(jsonBodyPtr, data.Length);
            Marshal.FreeHGlobal(jsonBodyPtr);

        }
    }
}
