// The start: starts the server stand-in, loads the boot scene as Unity would, runs the player loop, and hands each line
// typed on standard input, `<method> <json>`, to the UnityInterface proxy the code registered, as the Android app would.
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Text.Json;
using ServerStandIn;
using UnityEngine;

public static class Program
{
    public static int Main()
    {
        using var server = GameServer.Start();
        BootScene.Load();
        var lines = new BlockingCollection<string>();
        new Thread(() => { string l; while ((l = Console.ReadLine()) != null) lines.Add(l); lines.CompleteAdding(); }) { IsBackground = true }.Start();
        while (!lines.IsCompleted && !PlayerLoopStandIn.QuitRequested)
        {
            PlayerLoopStandIn.Step();
            // the Android app talks to Unity once Unity has registered its interface
            if (AndroidHostStandIn.UnityInterface == null)
                continue;
            if (lines.TryTake(out var line, 33) && line.Trim().Length > 0)
            {
                Deliver(line.Trim());
                PlayerLoopStandIn.Run(30); // a second between messages, as a person taps
            }
        }
        PlayerLoopStandIn.Run(30);
        return 0;
    }

    /// <summary>`method json`: a JSON array gives several arguments, else the one argument is the rest of the line.</summary>
    public static void Deliver(string line)
    {
        int space = line.IndexOf(' ');
        string method = space < 0 ? line : line.Substring(0, space);
        string rest = space < 0 ? "" : line.Substring(space + 1).Trim();
        var proxy = AndroidHostStandIn.UnityInterface;
        var target = proxy?.GetType().GetMethods().FirstOrDefault(m => m.Name == method);
        if (target == null)
        {
            Console.Error.WriteLine($"host: no UnityInterface method '{method}'");
            return;
        }
        var parameters = target.GetParameters();
        var raw = parameters.Length > 1 && rest.StartsWith("[") ? JsonDocument.Parse(rest).RootElement : (JsonElement?)null;
        var args = new object[parameters.Length];
        for (int i = 0; i < parameters.Length; i++)
        {
            string text = raw != null ? (i < raw.Value.GetArrayLength() ? raw.Value[i].GetRawText() : null) : (i == 0 ? rest : null);
            args[i] = Convert(text, parameters[i]);
        }
        AndroidHostStandIn.SendToUnity(method, args);
    }

    static object Convert(string text, ParameterInfo p)
    {
        if (string.IsNullOrEmpty(text)) return p.HasDefaultValue ? p.DefaultValue : (p.ParameterType.IsValueType ? Activator.CreateInstance(p.ParameterType) : null);
        if (p.ParameterType == typeof(string)) return text.StartsWith("\"") ? JsonSerializer.Deserialize<string>(text) : text;
        if (p.ParameterType == typeof(bool)) return bool.Parse(text);
        return System.Convert.ChangeType(text, p.ParameterType, System.Globalization.CultureInfo.InvariantCulture);
    }
}
