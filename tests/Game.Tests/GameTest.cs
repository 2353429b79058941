using System;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;
using GameStart;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts as a fresh program: saved prefs cleared, the scripts' static state as at process
// start, the start's scenes and assets registered and 01_CarLoby loaded.
public abstract class GameTest : IDisposable
{
    protected GameTest()
    {
        File.Delete("PlayerPrefs.txt");
        Launch();
    }

    // A later start of the program: the running one shuts down (OnDisable, OnApplicationQuit) and a
    // fresh one boots 01_CarLoby on the saved prefs.
    protected static void Restart()
    {
        Host.Shutdown();
        Launch();
    }

    static void Launch()
    {
        Host.Reset();
        foreach (Type type in typeof(UserManager).Assembly.GetTypes())
        {
            if (type.ContainsGenericParameters) { continue; }
            foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (!field.IsLiteral && !field.IsInitOnly) { field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null); }
            }
            if (type.TypeInitializer != null)
            {
                // Reflection won't run a type initializer twice; a call from IL does.
                DynamicMethod init = new DynamicMethod("init", null, Type.EmptyTypes, type.Module, true);
                ILGenerator il = init.GetILGenerator();
                il.Emit(OpCodes.Call, type.TypeInitializer);
                il.Emit(OpCodes.Ret);
                init.Invoke(null, null);
            }
        }
        EventSystem.current = null;
        GUI.Labels.Clear();
        Program.Setup();
        Host.Boot("01_CarLoby");
    }

    public void Dispose()
    {
        Host.Reset();
    }

    // Runs typed commands as the start reads them; returns what `show` printed.
    protected static string Do(params string[] lines)
    {
        StringWriter output = new StringWriter();
        foreach (string line in lines) { Program.Run(line, output); }
        return output.ToString();
    }

    protected static string Show()
    {
        return Do("show");
    }

    // A new player named Alice, past the profile window.
    protected static void NewPlayer()
    {
        Do("wait 0.1", "type Name Alice", "click Save");
    }

    // A new player who picks a mode, buys the cheapest car and starts the race (3-2-1-GO).
    protected static void StartRace(string mode)
    {
        NewPlayer();
        Do("click " + mode, "wait 0.1", "click Buy", "click Play", "wait 0.5", "key Space", "wait 3.5");
    }

    protected static T Find<T>() where T : UnityEngine.Object
    {
        return UnityEngine.Object.FindObjectOfType<T>();
    }
}
