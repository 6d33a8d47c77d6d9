/*
 * Reads the command line into the shared match parameters, builds the scene for the mode and plays
 * the script through ScriptRunner, printing a header and an end marker.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

/// <summary>
/// dotnet run --project example -- MODE [SCRIPT] [options]: builds the match scene for MODE and plays the script (a
/// file, or standard input) on it.
/// </summary>
public static class Program
{
	const string usage = "usage: MODE [SCRIPT] [--points N] [--legs N] [--double-in] [--hit-mode singles|doubles|triples|shanghai] [--turn-time SECONDS] [--difficulty MULT]\n"
		+ "MODE: practice, tutorial, x01, cricket, aroundtheclock, training";

	public static int Main(string[] args)
	{
		if (args.Length == 0) {
			Console.WriteLine(usage);
			// Exit code 2 signals that no arguments were given.
			return 2;
		}

		MatchParameters.MatchParams p = MatchParameters.InitParameters;
		string script = null;
		// Arguments after the mode are read in order. Value options take the next argument through
		// ++i, and any other word becomes the script path, the last one winning. Options are read
		// before the build because the scene sizes itself from them.
		for (int i = 1; i < args.Length; i++) {
			switch (args[i]) {
			case "--points": p.GameTypeX01Points = int.Parse(args[++i]); break;
			case "--legs": p.numRoundsToWin = int.Parse(args[++i]); break;
			case "--double-in": p.needsToDoubleIn = true; break;
			case "--hit-mode": p.aroundTheClockMode = (HitMode)Enum.Parse(typeof(HitMode), args[++i], true); break;
			case "--turn-time": p.turnTime = float.Parse(args[++i], CultureInfo.InvariantCulture); break;
			case "--difficulty": p.baseDifficultyMult = float.Parse(args[++i], CultureInfo.InvariantCulture); break;
			default: script = args[i]; break;
			}
		}

		Console.WriteLine("== " + args[0] + " ==");
		ScriptRunner runner = new ScriptRunner(DartsScene.Build(args[0]));
		// With no script or "-", lines are read from standard input one at a time, so a script can
		// be piped in.
		runner.Run(script == null || script == "-" ? ReadLines(Console.In) : File.ReadAllLines(script));
		Console.WriteLine(runner.ended ? "== ended ==" : "== script done ==");
		return 0;
	}

	static IEnumerable<string> ReadLines(TextReader reader)
	{
		string line;
		while ((line = reader.ReadLine()) != null)
			yield return line;
	}
}
