using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the game from its first scene on empty prefs and drives it with the start's own commands.
public class Play
{
	public readonly StringWriter Output = new StringWriter();
	public readonly Commands Commands;

	public Play()
	{
		Host.Reset();
		Host.Log = Output;
		Commands = new Commands(Output);
		Commands.Start();
	}

	public Play Do(params string[] lines)
	{
		foreach (string line in lines)
			Commands.Execute(line);
		return this;
	}

	public string Look()
	{
		int start = Output.ToString().Length;
		Commands.Look();
		return Output.ToString().Substring(start);
	}
}
