using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts the game afresh, with its own PlayerPrefs file, and drives it by the player's commands.</summary>
public abstract class World : IDisposable
{
	protected readonly string Prefs = Path.GetTempFileName();

	protected World()
	{
		Environment.SetEnvironmentVariable("PLAYERPREFS_PATH", Prefs);
		Engine.Quiet = true;
		Host.Start();
	}

	public void Dispose()
	{
		File.Delete(Prefs);
	}

	protected void Cmd(params string[] lines)
	{
		foreach (string line in lines) Host.Command(line);
	}

	protected void Wait(float seconds) => Host.Frames(seconds);

	protected GameObject Find(string name) => Host.Find(name);

	protected string Text(string name) => Find(name).GetComponent<Text>().text;

	protected bool Printed(string part) => Engine.Lines.ToArray().Any(l => l != null && l.Contains(part));
}
