// The Player: does the engine's part of starting Blast. It registers the scenes, loads Intro, runs frames
// and takes typed commands, one a line, from standard input (see README).
using System;
using System.Globalization;
using UnityEngine;

public static class Program
{
	/// <summary>
	/// Numbers are parsed with '.' as the decimal point, whatever the machine's locale.
	/// </summary>
	static readonly CultureInfo C = CultureInfo.InvariantCulture;

	public static void Main(string[] args)
	{
		// The platform is set before the scenes register and Intro loads, so start-up code already
		// sees it.
		for (int i = 0; i + 1 < args.Length; i++)
			if (args[i] == "--platform") Application.platform = Enum.Parse<RuntimePlatform>(args[i + 1], true);
		Scenes.Register();
		Engine.LoadScene("Intro");
		string line;
		// Ends at the end of input, or once the game has finished quitting.
		while (!Application.quitting && (line = Console.ReadLine()) != null)
		{
			// Everything from '#' on is dropped, and blank lines are skipped.
			int hash = line.IndexOf('#');
			if (hash >= 0) line = line.Substring(0, hash);
			line = line.Trim();
			if (line.Length == 0) continue;
			// A command with too few words, a bad number or an unknown name prints the usage line
			// and the loop goes on; other exceptions are not caught.
			try { Run(line); }
			catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
			{
				Console.WriteLine("? " + line + " (wait SECONDS, axis NAME VALUE, press NAME, release NAME, mouse X Y, click X Y, type TEXT, touch FINGER PHASE X Y, screen, objects, quit)");
			}
		}
		// Input that ends without quit still quits the game in the normal way.
		if (!Application.quitting) Run("quit");
	}

	static float Number(string s) { return float.Parse(s, C); }

	static void Run(string line)
	{
		// Runs of spaces are merged, so w[0] is the command and w[1..] its arguments.
		string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		switch (w[0])
		{
			case "wait": Engine.Run(Number(w[1])); break;
			case "axis": Input.SetAxis(w[1], Number(w[2])); break;
			case "press": Input.Press(w[1]); break;
			case "release": Input.Release(w[1]); break;
			case "mouse": Input.mousePosition = new Vector3(Number(w[1]), Number(w[2]), 0); break;
			case "click":
				// The GUI takes the point with y measured from the top, Input from the bottom: on
				// a screen 720 high, click 100 50 gives a mouse y of 670; then a press, a release
				// and one frame.
				GUI.pendingClick = new Vector2(Number(w[1]), Number(w[2]));
				Input.mousePosition = new Vector3(Number(w[1]), Screen.height - Number(w[2]), 0);
				Input.Press("Mouse0");
				Input.Release("Mouse0");
				Engine.Frame();
				break;
			// Keeps the text after the first space, inner spaces included.
			case "type": GUI.pendingText = line.Substring(line.IndexOf(' ') + 1); break;
			case "touch":
				Input.SetTouch(int.Parse(w[1], C), Enum.Parse<TouchPhase>(w[2], true), new Vector2(Number(w[3]), Number(w[4])));
				break;
			case "screen":
				foreach (GUIRecord record in GUI.drawn) Console.WriteLine(record);
				break;
			case "objects":
				foreach (GameObject go in Engine.Objects()) Console.WriteLine(go.name + " " + go.transform.position);
				break;
			// Quit only asks; frames run until the engine reports that quitting is done.
			case "quit":
				Application.Quit();
				while (!Application.quitting) Engine.Frame();
				break;
			// Unknown commands throw so the usage line is printed.
			default: throw new FormatException();
		}
	}
}
