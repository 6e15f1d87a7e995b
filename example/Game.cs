// The start: loads the "Loading" scene, which loads "InGame", then plays them from commands read
// from standard input, one a line: wait S, hold S, click NAME, drag DX, pin CODE. It prints each
// state change as it happens and a status line after each command.
using System;
using System.Globalization;
using System.Linq;
using UniRx;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Game
{
	/// <summary>
	/// The manager whose state changes are being printed; a scene load builds a new one, which
	/// Frames then subscribes to once.
	/// </summary>
	static GameStateManager watched;

	public static void Main()
	{
		Start();
		string line;
		while ((line = Console.ReadLine()) != null) Execute(line);
	}

	public static void Start()
	{
		Scenes.Register();
		Engine.Reset();
		SceneManager.LoadSceneAsync("Loading");
		Frames(Engine.FrameTime);
		PrintStatus();
		Frames(1f);
		PrintStatus();
	}

	static void Frames(float seconds)
	{
		// Seconds become whole frames: 1 s gives 50 frames, 0.01 s gives 0.5, which Math.Round
		// takes to 0, so no frame runs, and a negative time runs none.
		for (int i = (int)Math.Round(seconds / Engine.FrameTime); i > 0; i--)
		{
			Engine.Frame();
			if (GameStateManager.instance != null && GameStateManager.instance != watched)
			{
				watched = GameStateManager.instance;
				// Subscribing prints the current state at once, since the property sends its value
				// to each new subscriber; AddTo drops the subscription when that manager's object
				// is destroyed.
				watched.CurrentGameState.Subscribe(state => Console.WriteLine("State: " + state.name)).AddTo(watched);
			}
		}
	}

	public static void Execute(string line)
	{
		// Only the first space splits: "click Play" gives word click and argument Play, and a line
		// with no space gives an empty argument.
		string[] words = line.Trim().Split(' ', 2);
		string arg = words.Length > 1 ? words[1].Trim() : string.Empty;
		bool isNumber = float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out float number);
		// The lookup sees only buttons on active objects, so a button whose panel is hidden counts
		// as not on screen.
		Button button = Engine.Find<Button>().FirstOrDefault(b => b.name == arg);
		switch (words[0])
		{
			case "wait" when isNumber:
				Frames(number);
				break;
			case "hold" when isNumber:
				Input.SetMouseButton(0, true);
				Frames(number);
				Input.SetMouseButton(0, false);
				break;
			case "click" when button != null:
				button.onClick.Invoke();
				Frames(1f);
				break;
			// Ten drag steps, one frame apart, each move by the argument in x: drag 5 sends a
			// total delta of 50, then two seconds of frames follow.
			case "drag" when isNumber:
				var trigger = Engine.Find<EventTrigger>().First();
				trigger.OnBeginDrag(new PointerEventData());
				for (int i = 0; i < 10; i++)
				{
					trigger.OnDrag(new PointerEventData { delta = new Vector2(number, 0f) });
					Frames(Engine.FrameTime);
				}
				trigger.OnEndDrag(new PointerEventData());
				Frames(2f);
				break;
			case "pin":
				TwitterManager.instance.PostTweet(arg);
				Frames(1f);
				break;
			// Any failed guard lands here, such as wait with a non-number; no status line follows.
			default:
				Console.WriteLine("Skipped: " + (words[0] == "click" ? "no button " + arg + " on screen" : "unknown command " + line));
				return;
		}
		PrintStatus();
	}

	static void PrintStatus()
	{
		string texts = string.Join(" | ", Engine.Find<Text>().Where(t => !string.IsNullOrEmpty(t.text)).Select(t => t.text.Replace("\n", " ")));
		var astro = GameObject.FindGameObjectWithTag("Player")?.GetComponent<AstroController>();
		if (astro == null)
		{
			Console.WriteLine("Status: loading | texts: " + texts);
			return;
		}
		var logic = GameLogicManager.instance;
		Console.WriteLine(string.Format(CultureInfo.InvariantCulture,
			"Status: {0} | height {1:0.00} | best {2:0.00} | fuel {3:0.0} | round score {4} | high score {5} | rounds {6} | suit {7} | texts: {8}",
			GameStateManager.instance.CurrentGameState.Value.name, astro.CurrentYPos.Value, astro.HighestYPos.Value, astro.Fuel.Value,
			logic.RoundScore, logic.HighScore, logic.TotalRoundsPlayed, logic.CurrentSuit, texts));
	}
}
