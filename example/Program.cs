/*
 * Drives the game from text: each line's first word picks one Host call, and numbers parse in the
 * invariant culture, so the decimal mark is always a dot.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// The start: does the engine's part. Loads the menu (dr02), then reads one command a line from
/// standard input until it ends.
/// </summary>
public static class Program {

	static float Number (string s) => float.Parse (s, CultureInfo.InvariantCulture);

	public static void Main () {
		Scenes.Register ();
		Host.LoadScene ("dr02");
		string line;
		while ((line = Console.ReadLine ()) != null) {
			string[] w = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0) continue;
			try {
				switch (w[0]) {
				case "click":
					// Everything after the command word is the path, spaces included, so "click
					// menu_canvas/button_sound" asks for "menu_canvas/button_sound".
					string path = line.Trim ().Substring (w[0].Length).Trim ();
					if (!Host.Click (path)) Console.WriteLine ("no active button at " + path);
					break;
				case "press":
					Host.Press (Number (w[1]), Number (w[2]));
					break;
				case "release":
					Host.Release ();
					break;
				case "key":
					Host.Key (Enum.Parse<KeyCode> (w[1]), w.Length < 3 || w[2] != "up");
					break;
				case "touch":
					// Words after "touch" pair up as x and y: "touch 10 20 30 40" gives (10, 20)
					// and (30, 40), an unpaired last number is dropped, and "touch up" lifts every
					// finger.
					Host.Touch (w[1] == "up" ? new Vector2[0] : Enumerable.Range (0, (w.Length - 1) / 2).Select (i => new Vector2 (Number (w[1 + 2 * i]), Number (w[2 + 2 * i]))).ToArray ());
					break;
				case "wait":
					Host.Wait (Number (w[1]));
					break;
				case "show":
					Console.Write (Host.Show ());
					break;
				default:
					Console.WriteLine ("unknown command: " + line);
					break;
				}
			} catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException) {
				Console.WriteLine ("cannot read: " + line);
			}
		}
	}
}
