/*
 * Copies face-tracking structures into unmanaged memory and maps expression indices through a
 * fixed table. The Get* allocators copy one struct, or an array of structs, into AllocHGlobal
 * memory and return the pointer, so the caller owns that block and must release it with
 * Marshal.FreeHGlobal. GetAttInfo copies a fixed 32 floats from native memory into a managed
 * array. RealExpressionData is a plain switch with no shared state.
 */
using System;
using FairyGUI;
using System.Runtime.InteropServices;
using UnityEngine;
using UnityEngine.Networking;
using Debug = UnityEngine.Debug;
using Object = System.Object;
using Random = UnityEngine.Random;
using System.Diagnostics;
using Image = UnityEngine.UI.Image;

public class Utility
{
    /// <summary>
    /// Sizes the block from the marshaled size of info, not its managed size; nothing keeps the
    /// pointer here, so the caller must free it.
    /// </summary>
    public static IntPtr GetFace106Info(STMobile106 info)
    {
        IntPtr intPtr = Marshal.AllocHGlobal(Marshal.SizeOf(info));
        Marshal.StructureToPtr(info, intPtr, true);
        return intPtr;
    }
    /// <summary>
    /// Returns a new unmanaged block sized to hold every element of the argument; the caller owns it
    /// and frees it with Marshal.FreeHGlobal.
    /// </summary>
    public static IntPtr GetFaceInfos(STMobileFaceInfo[] info)
    {
        // The marshaled size of one element sets the stride between consecutive structs in the
        // block.
        int size = Marshal.SizeOf(typeof(STMobileFaceInfo));
        IntPtr intPtr = Marshal.AllocHGlobal(size * info.Length);
        for (int i = 0; i < info.Length; i++)
        {
            // Element i lands at base + i * size, so with size 40 element 3 starts 120 bytes in;
            // the multiplication is done in long so the address stays correct on 64-bit pointers.
            // An empty array skips the loop.
            Marshal.StructureToPtr(info[i], new IntPtr(intPtr.ToInt64() + (long)i * size), false);
        }
        return intPtr;
    }
    /// <summary>
    /// Single-struct version of the block above, with the same ownership rule.
    /// </summary>
    public static IntPtr GetFaceInfo(STMobileFaceInfo info)
    {
        IntPtr intPtr = Marshal.AllocHGlobal(Marshal.SizeOf(info));
        Marshal.StructureToPtr(info, intPtr, true);
        return intPtr;
    }
    /// <summary>
    /// Copies exactly 32 floats (128 bytes), so src must point to at least that many and the array
    /// must hold at least 32 elements, otherwise Marshal.Copy throws.
    /// </summary>
    public static void GetAttInfo(IntPtr src, ref float[] attIntptrs)
    {
        Marshal.Copy(src, attIntptrs, 0, 32);
    }
    /// <summary>
    /// Maps an index through a fixed table: index 7 gives 1 and index 14 gives 20. The mapping is
    /// not one-to-one; indices 14 and 47 both give 20, and 21, 27 and 39 all give 25. Indices
    /// outside 0 to 49 give -1.
    /// </summary>
    public static int RealExpressionData(int index)
    {
        int real = -1;
        switch (index)
        {
            case 0:
                real = 2;
                break;
            case 1:
                real = 6;
                break;
            case 2:
                real = 8;
                break;
            case 3:
                real = 12;
                break;
            case 4:
                real = 14;
                break;
            case 5:
                real = 4;
                break;
            case 6:
                real = 10;
                break;
            case 7:
                real = 1;
                break;
            case 8:
                real = 5;
                break;
            case 9:
                real = 7;
                break;
            case 10:
                real = 11;
                break;
            case 11:
                real = 13;
                break;
            case 12:
                real = 3;
                break;
            case 13:
                real = 9;
                break;
            case 14:
                real = 20;
                break;
            case 15:
                real = 23;
                break;
            case 16:
                real = 21;
                break;
            case 17:
                real = 22;
                break;
            case 18:
                real = 37;
                break;
            case 19:
                real = 39;
                break;
            case 20:
                real = 40;
                break;
            case 21:
                real = 25;
                break;
            case 22:
                real = 24;
                break;
            case 23:
                real = 29;
                break;
            case 24:
                real = 28;
                break;
            case 25:
                real = 27;
                break;
            case 26:
                real = 26;
                break;
            case 27:
                real = 25;
                break;
            case 28:
                real = 24;
                break;
            case 29:
                real = 31;
                break;
            case 30:
                real = 30;
                break;
            case 31:
                real = 35;
                break;
            case 32:
                real = 34;
                break;
            case 33:
                real = 37;
                break;
            case 34:
                real = 36;
                break;
            case 35:
                real = 29;
                break;
            case 36:
                real = 28;
                break;
            case 37:
                real = 27;
                break;
            case 38:
                real = 26;
                break;
            case 39:
                real = 25;
                break;
            case 40:
                real = 24;
                break;
            case 41:
                real = 42;
                break;
            case 42:
                real = 16;
                break;
            case 43:
                real = 15;
                break;
            case 44:
                real = 17;
                break;
            case 45:
                real = 19;
                break;
            case 46:
                real = 18;
                break;
            case 47:
                real = 20;
                break;
            case 48:
                real = 29;
                break;
            case 49:
                real = 28;
                break;
            // These explicit -1 cases match what any unlisted index already returns.
            case 50:
                real = -1;
                break;
            case 51:
                real = -1;
                break;
            case 52:
                real = -1;
                break;
            case 53:
                real = -1;
                break;

        }

        return real;
    }
}
