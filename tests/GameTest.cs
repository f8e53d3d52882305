using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of every test: a reset engine, empty PlayerPrefs, the game's statics as at start-up, the
/// example's scenes registered and its command interpreter to play through.
/// </summary>
public abstract class GameTest
{
	/// <summary>The store's product that unlocks every level.</summary>
	protected const string UnlockAll = "darknebula.ep1.unlockalllevels";

	protected readonly Commands commands = new Commands();

	protected GameTest()
	{
		string prefs = Path.Combine(Path.GetTempPath(), "standin-test-prefs-" + Environment.ProcessId + ".json");
		Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", prefs);
		File.Delete(prefs);
		CultureInfo.CurrentUICulture = new CultureInfo("en-US");
		Restart();
	}

	/// <summary>As a restart of the program: the engine and the game's statics anew, PlayerPrefs'
	/// file kept.</summary>
	protected void Restart()
	{
		Host.Reset();
		foreach (Type type in typeof(World).Assembly.GetTypes())
		{
			if (type.ContainsGenericParameters)
			{
				continue;
			}
			foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if (!field.IsLiteral && !field.IsInitOnly)
				{
					field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
				}
			}
			if (type.TypeInitializer != null)
			{
				// Invoke does nothing once the initializer has run: call it through its pointer.
				DynamicMethod initializer = new DynamicMethod("cctor", typeof(void), Type.EmptyTypes, type.Module, true);
				ILGenerator il = initializer.GetILGenerator();
				il.Emit(OpCodes.Ldc_I8, (long)type.TypeInitializer.MethodHandle.GetFunctionPointer());
				il.Emit(OpCodes.Conv_I);
				il.EmitCalli(OpCodes.Calli, CallingConventions.Standard, typeof(void), Type.EmptyTypes, null);
				il.Emit(OpCodes.Ret);
				((Action)initializer.CreateDelegate(typeof(Action)))();
			}
		}
		Scenes.RegisterAll();
	}

	/// <summary>Loads a scene and runs a few frames so it has started.</summary>
	protected void Load(string pScene)
	{
		Host.LoadScene(pScene);
		Play("wait 0.2");
	}

	/// <summary>Runs command lines; returns what they printed.</summary>
	protected string Play(params string[] pLines)
	{
		string output = string.Empty;
		foreach (string line in pLines)
		{
			output += commands.Run(line);
		}
		return output;
	}

	protected string Look()
	{
		return Play("look");
	}
}
