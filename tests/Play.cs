using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the game as a fresh program (its statics as at start, empty prefs) and drives it with the start's own commands.
public class Play
{
	private static Dictionary<FieldInfo, object> s_statics;

	public readonly StringWriter Output = new StringWriter();
	public readonly Commands Commands;

	public Play(params string[] prefs)
	{
		RestoreStatics();
		Host.Reset();
		Host.Log = Output;
		foreach (string pref in prefs)
		{
			// Each pref is "key=int", so only int prefs can be preset.
			string[] kv = pref.Split('=');
			PlayerPrefs.SetInt(kv[0], int.Parse(kv[1]));
		}
		Commands = new Commands(Output);
		// Started after the prefs are set so the game reads them at its start.
		Commands.Start();
	}

	private static void RestoreStatics()
	{
		// Constants and readonly fields are left alone. Open generic types are skipped because
		// their statics can't be read without type arguments.
		IEnumerable<FieldInfo> fields = typeof(IntroController).Assembly.GetTypes()
			.Where(t => !t.ContainsGenericParameters)
			.SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
			.Where(f => !f.IsLiteral && !f.IsInitOnly);
		// The first Play records the values and each later one writes them back, so no test sees
		// another's statics.
		if (s_statics == null)
			s_statics = fields.ToDictionary(f => f, f => f.GetValue(null));
		else
			foreach (KeyValuePair<FieldInfo, object> field in s_statics)
				field.Key.SetValue(null, field.Value);
	}

	public Play Do(params string[] lines)
	{
		foreach (string line in lines)
			Commands.Execute(line);
		return this;
	}

	public string Look(string name = null)
	{
		int start = Output.ToString().Length;
		Commands.Execute(name == null ? "look" : "look " + name);
		return Output.ToString().Substring(start);
	}

	public string Pref(string key)
	{
		int start = Output.ToString().Length;
		Commands.Execute("prefs " + key);
		// Drops the key and the three characters after it, leaving the value or "(none)".
		return Output.ToString().Substring(start).Trim().Substring(key.Length + 3);
	}

	public T Get<T>(string name) where T : Component
	{
		return Host.FindAny(name).GetComponent<T>();
	}

	// From the start to the main menu, its buttons shown.
	public Play ToMenu()
	{
		return Do("wait 4.2", "wait 7");
	}

	// From the start through the menu's play button and the loading screen into play on the campaign level.
	public Play ToGameplay()
	{
		return ToMenu().Do("tap PlayButton", "wait 4");
	}
}
