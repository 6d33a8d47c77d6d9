using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A fresh engine and match parameters, MODE's scene built as the example builds it, its script runner, and what the
/// run printed.
/// </summary>
public class Game
{
	// Screen points that a steady hand lands on.
	public const string T20 = "throw 640 304", D20 = "throw 640 335", S20 = "throw 640 318", Miss = "throw 640 360";

	// A steady hand: the aim does not wobble, so a screen point always lands on the same spot.
	public static void Steady(MatchParameters.MatchParams p)
	{
		p.baseDifficultyMult = 0;
	}

	public readonly DartsScene scene;
	public readonly ScriptRunner runner;
	readonly StringWriter output = new StringWriter();

	public Game(string mode, Action<MatchParameters.MatchParams> setup = null)
	{
		Engine.Reset();
		MatchParameters.InitParameters = new MatchParameters.MatchParams();
		if (setup != null)
			setup(MatchParameters.InitParameters);
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "darts-tests-" + Guid.NewGuid().ToString("N"));
		Console.SetOut(output);
		scene = DartsScene.Build(mode);
		runner = new ScriptRunner(scene);
	}

	public MatchController match {
		get { return scene.match; }
	}

	public string printed {
		get { return output.ToString(); }
	}

	public Game Run(params string[] lines)
	{
		runner.Run(lines);
		return this;
	}
}
