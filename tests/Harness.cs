// Starts the program as the example does, in a fresh world: the game's static fields back at
// their first values, as in a new process, a data folder of the test's own, every log kept.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Game
{
	public static readonly List<string> logs = new List<string>();

	static Game() { Application.logMessageReceived += (text, stack, type) => logs.Add(type == LogType.Exception ? "EXCEPTION " + text : text); }

	public static string NewDataFolder() { return Path.Combine(Path.GetTempPath(), "menus-tests", Guid.NewGuid().ToString("N")); }

	// An empty world with fresh statics, as a new process before anything runs.
	public static string Reset(string dataPath = null)
	{
		FreshStatics();
		dataPath = dataPath ?? NewDataFolder();
		logs.Clear();
		Host.Reset(dataPath);
		CALVAVEXWrappersCore.LogLevel = LogLevel.All;
		return dataPath;
	}

	// Starts the program as the example does (again, on the same data when given) and runs its
	// first second.
	public static string Start(string dataPath = null)
	{
		dataPath = Reset(dataPath);
		HostPlayer.Start(dataPath);
		Host.Run(1);
		return dataPath;
	}

	// A typed command of the example.
	public static void Do(string command) { Assert.True(HostPlayer.Command(command), command); }

	public static string Screen() { return string.Join("\n", HostPlayer.Screen()); }

	public static int Logged(string part) { return logs.Count(l => l.Contains(part)); }

	public static void NoExceptions() { Assert.DoesNotContain(logs, l => l.StartsWith("EXCEPTION")); }

	// The game's static fields as a new process has them, taken before the first start.
	static readonly Dictionary<FieldInfo, object> firstValues = new Dictionary<FieldInfo, object>();

	static void FreshStatics()
	{
		if (firstValues.Count == 0)
		{
			foreach (Type t in typeof(Main).Assembly.GetTypes())
			{
				if (t.ContainsGenericParameters) continue;
				RuntimeHelpers.RunClassConstructor(t.TypeHandle);
				foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsLiteral && !f.IsInitOnly) firstValues[f] = f.GetValue(null);
			}
		}
		foreach (KeyValuePair<FieldInfo, object> field in firstValues)
			field.Key.SetValue(null, field.Value);
	}
}
