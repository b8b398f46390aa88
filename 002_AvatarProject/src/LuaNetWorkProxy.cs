/*
 * Bridges networking to Lua through static fields used as a shared mailbox. To send, Lua sets
 * messageID, module, connectionType and protocolBuffer, plus streamCode for streams, and then
 * calls SendMessage or SendStream, which read those fields. On receipt, HandleNetEvent copies an
 * incoming message's header and body into the same fields before calling each registered Lua
 * handler. Handlers therefore read these fields during their call.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using LuaInterface;
using ProtoBuf;
using UnityEngine;

public static class LuaNetWorkProxy
{
    [LuaByteBuffer]
    public static byte[] protocolBuffer;
    public static byte messageID = 0;
    public static ushort module = 0;
    public static byte streamCode = 0;
    public static EConnectionType connectionType;
    

    public static List<LuaFunction> luaNetEventHandlers = new List<LuaFunction>();

    public static string bytesToHexString(byte[] bArr)
    {
        // Each byte becomes two uppercase hex digits, and single-digit values get a leading zero.
        // For example, {0x0A, 0xFF} gives "0AFF".
        StringBuilder sb = new StringBuilder(bArr.Length);
        for (int i = 0; i < bArr.Length; i++)
        {
            string sTemp = string.Format("{0:X}", bArr[i]);
            if (sTemp.Length == 1)
            {
                sb.Append("0");
            }
            else if (sTemp.Length == 0)
            {
                sb.Append("00");
            }
            sb.Append(sTemp);
        }
        return sb.ToString();
    }

    public static void SendMessage()
    {
        AvatarManager.Manager<KeepAliveNetwork>().SendBuffer(LuaNetWorkProxy.connectionType, LuaNetWorkProxy.messageID, LuaNetWorkProxy.module, protocolBuffer);	
    }

    public static void AddEventHandler(LuaFunction func)
    {
        // A function already in the list is not added again, so each handler runs once per event.
        int index = luaNetEventHandlers.IndexOf(func);
        if (index == -1)
            luaNetEventHandlers.Add(func);
    }

    public static void HandleNetEvent(ResMessageItem item)
    {
        LuaNetWorkProxy.messageID = item.msg.head.cmd;
        LuaNetWorkProxy.module = item.msg.head.module;
        LuaNetWorkProxy.protocolBuffer = item.msg.MsgContent;
        LuaNetWorkProxy.connectionType = item.connType;
        for (int i = 0; i < luaNetEventHandlers.Count; i++)
        {
            luaNetEventHandlers[i].Call();
        }

        if (messageID == 8 && module == 5)
        {
            Serializer.Deserialize<com.belvilia.game.mock.message.BatchLeaveMessage>(new MemoryStream(protocolBuffer));
        }
    }

    public static void SendStreamBind(string roomID)
    {
        // The room ID is sent as UTF-8 bytes with command 0, module 0 and stream code 1.
        Byte[] streamData = System.Text.Encoding.UTF8.GetBytes(roomID);
        AvatarManager.Manager<KeepAliveNetwork>().SendStream(0, 0, streamData, 1);
    }

    public static void SendStream()
    {
        AvatarManager.Manager<KeepAliveNetwork>().SendStream(LuaNetWorkProxy.messageID, LuaNetWorkProxy.module, protocolBuffer, streamCode);
    }
}
