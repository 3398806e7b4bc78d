// The host: does Unity's part for the game's scripts. It registers the scene builders, loads the menu scene and
// reads commands from standard input, one a line, as the touchscreen; `show` prints the last frame's GUI as text.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Program
{
	public static void Main (string[] args)
	{
		// Engine state is cleared and the screen size set before any scene is registered or
		// loaded.
		Engine.Reset ();
		// Portrait, three times the 360x640 design screen on each axis.
		Engine.SetScreen (1080, 1920);
		// The first argument, if given, names the preferences file; it is saved once, after the
		// loop.
		PlayerPrefs.FilePath = args.Length > 0 ? args [0] : "playerprefs.json";
		Engine.RegisterScene ("Menu", MenuScene.Build);
		Engine.RegisterScene ("Game", GameScene.Build);
		Engine.LoadScene ("Menu");
		string line;
		// Ends on the quit command or at end of input; either way, PlayerPrefs.Save runs
		// afterwards.
		while (!Engine.QuitRequested && (line = Console.ReadLine ()) != null) {
			string[] words = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0)
				continue;
			try {
				Run (words);
			} catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException) {
				Console.WriteLine ("? " + e.Message);
			}
		}
		PlayerPrefs.Save ();
	}

	static void Run (string[] words)
	{
		switch (words [0]) {
		case "frames":
			Engine.RunFrames (int.Parse (words [1]));
			break;
		case "show":
			Show ();
			break;
		case "click":
			Engine.Click (int.Parse (words [1]));
			break;
		case "slide":
			// The invariant culture makes "0.5" parse with a dot whatever the machine's locale.
			Engine.Slide (int.Parse (words [1]), float.Parse (words [2], CultureInfo.InvariantCulture));
			break;
		case "swipe":
			Engine.Swipe (words [1]);
			break;
		case "key":
			// Key names match without regard to case, so "space" finds KeyCode.Space.
			Engine.Key (Enum.Parse<KeyCode> (words [1], true));
			break;
		case "quit":
			Engine.QuitRequested = true;
			break;
		default:
			Console.WriteLine ("commands: frames N, show, click I, slide I V, swipe left|right|up|down, key NAME, quit");
			break;
		}
	}

	static void Show ()
	{
		Console.WriteLine ("-- scene {0}, frame {1}, time {2:0.00} s", Application.loadedLevelName, Time.frameCount, Time.time);
		var controls = Engine.Controls;
		for (int i = 0; i < controls.Count; i++)
			Console.WriteLine ("{0,3} {1}", i, controls [i]);
		// Empty texts are skipped, and newlines are escaped so each text prints on one line.
		foreach (GUIText text in Engine.ActiveGUITexts ().Where (t => t.text != ""))
			Console.WriteLine ("    text \"{0}\"", text.text.Replace ("\n", "\\n"));
	}
}
