// The host's part: starts the stand-in engine (the game builds its own first scene), then reads
// commands from standard input, one a line, and prints what each shows.
using System;
using System.Globalization;
using UnityEngine;

public static class Program
{
	public static void Main()
	{
		// The engine is given the assembly that holds UIMidlt. One frame runs before "started" is
		// printed, so the first command acts on what that frame set up.
		Engine.Start(typeof(UIMidlt).Assembly);
		Engine.Frames(1);
		Console.WriteLine("started");
		string line;
		// Input is read until it ends. Blank lines and lines whose first word starts with # are
		// skipped without being echoed.
		while ((line = Console.ReadLine()) != null)
		{
			string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0 || w[0].StartsWith("#"))
				continue;
			Console.WriteLine("> " + line);
			// Any exception from a command, such as a missing argument or a bad number, is
			// printed, and the loop goes on with the next line.
			try
			{
				Run(w);
			}
			catch (Exception e)
			{
				Console.WriteLine("error: " + e.Message);
			}
		}
	}

	static void Run(string[] w)
	{
		switch (w[0])
		{
		case "frames":
			Engine.Frames(int.Parse(w[1]));
			break;
		case "click":
			Find(w[1]).GetComponent<tk2dUIItem>().SimulateClick();
			break;
		// Began and Ended are set in separate frames: one frame sees the touch start at X1 Y1, and
		// the next sees it end at X2 Y2.
		case "swipe":
			Input.SetTouch(TouchPhase.Began, new Vector2(F(w[1]), F(w[2])));
			Engine.Frames(1);
			Input.SetTouch(TouchPhase.Ended, new Vector2(F(w[3]), F(w[4])));
			Engine.Frames(1);
			break;
		case "drag":
			Input.SetMouse(F(w[1]), true);
			Engine.Frames(1);
			break;
		case "key":
			Input.SetKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1]));
			Engine.Frames(1);
			break;
		case "show":
			Console.Write(Engine.Dump());
			break;
		// An unknown command prints the list of commands.
		default:
			Console.WriteLine("commands: frames N, click OBJECT, swipe X1 Y1 X2 Y2, drag DX, key NAME, show");
			break;
		}
	}

	static GameObject Find(string name)
	{
		GameObject obj = GameObject.Find(name);
		if (obj == null)
			throw new Exception("no object " + name);
		return obj;
	}

	/// <summary>
	/// The invariant culture makes "0.5" parse the same under any locale.
	/// </summary>
	static float F(string s)
	{
		return float.Parse(s, CultureInfo.InvariantCulture);
	}
}
