using System;
using System.IO;
using UnityEngine;
using Xunit;

// The scripts share static state, so the tests run one at a time.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>Each test drives the example's own scene builders and commands, with its own saved
/// settings file, and reads what the stand-in prints.</summary>
public abstract class HostTest
{
	readonly StringWriter output = new StringWriter ();

	protected HostTest ()
	{
		Environment.SetEnvironmentVariable ("SNIPER_PREFS", Path.GetTempFileName ());
		Time.timeScale = 1;
		Engine.Axes.Clear ();
		Engine.QuitRequested = false;
		Engine.Out = output;
		Program.Register ();
	}

	/// <summary>Runs typed commands and returns what they printed.</summary>
	protected string Run (params string[] commands)
	{
		int from = output.GetStringBuilder ().Length;
		foreach (var command in commands)
			Program.Command (command);
		return output.ToString ().Substring (from);
	}

	protected static T Find<T> () => GameObject.Find (typeof (T).Name).GetComponent<T> ();
}
