using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

// The engine and the singletons are static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the game as the example does, on a new install, and plays it with the
// example's commands.
public abstract class GameTest
{
	private readonly StringWriter output = new StringWriter();
	private int read;

	protected GameTest()
	{
		PlayerPrefs.DeleteAll();
		Console.SetOut(output);
	}

	protected string Start(params string[] commands)
	{
		// A new run of the app: IAPManager's static store connection starts again.
		typeof(IAPManager).GetField("m_StoreController", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		Game.Start();
		return Do(commands);
	}

	// Runs the commands and returns what was printed since the last call.
	protected string Do(params string[] commands)
	{
		foreach (string command in commands) Game.Execute(command);
		string printed = output.ToString().Substring(read);
		read += printed.Length;
		return printed;
	}

	protected static string State => GameStateManager.instance.CurrentGameState.Value.name;
	protected static AstroController Astro => GameObject.FindGameObjectWithTag("Player").GetComponent<AstroController>();
	protected static GameObject Find(string name) => GameObject.Find(name);
	protected static int Count(string text, string part) => text.Split(part).Length - 1;
}
