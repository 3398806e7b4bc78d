/*
 * Runs Program.Main against scripted console input with captured output, then checks the printed
 * menu buttons and that the prefs file passed as its argument was written.
 */
using System;
using System.IO;
using Xunit;

public class HostTests : GameTest
{
	[Fact]
	public void StartCommandShowsTheMainMenuAndKeepsPrefs ()
	{
		string prefs = Path.GetTempFileName ();
		// Only a free path is kept, so the file read afterwards must have been created by the run
		// itself.
		File.Delete (prefs);
		TextReader input = Console.In;
		TextWriter output = Console.Out;
		var screen = new StringWriter ();
		try {
			Console.SetIn (new StringReader ("frames 2\nshow\nclick 1\nframes 2\nshow\nquit\n"));
			Console.SetOut (screen);
			Program.Main (new[] { prefs });
		} finally {
			Console.SetIn (input);
			Console.SetOut (output);
		}
		string text = screen.ToString ();
		Assert.Contains ("Button \"Play\"", text);
		Assert.Contains ("Button \"Get Coins\"", text);
		Assert.Contains ("lastUpdateDate", File.ReadAllText (prefs));
		File.Delete (prefs);
	}
}
