/*
 * Plays the tutorial scene through scripted throws, keys and clicks. It checks the bubbles, the
 * achievement, the saved setting, the level loaded at the end and the analytics events. Each Game
 * uses a fresh data path, so a settings file that a test finds was written during that test.
 */
using System.IO;
using UnityEngine;
using Xunit;

// The tutorial starts from TutorialMatchController's OnEnable when the example's scene is activated.
public class TutorialTests
{
	/// <summary>
	/// Reads the settings file as text and looks for the flag. File.ReadAllText throws if the file
	/// was never written.
	/// </summary>
	static bool SavedShownTutorial()
	{
		return File.ReadAllText(GGPlayerSettings.filePath).Contains("\"shownTutorial\": true");
	}

	[Fact]
	public void TheTutorialIsPlayedToTheAchievementAndTheMainMenu()
	{
		// The opening throw does the whole-number step. The miss is then counted as one try on 18,
		// and the next four throws hit 18, 6, 3 and 11 first time, matching the tries in the
		// events.
		Game game = new Game("tutorial").Run("throw 640 318", "throw 640 360", "throw 680 305", "throw 697 249", "throw 640 215", "throw 573 257");
		string printed = game.printed;

		Assert.Contains("Bubble: Let me see how to play this game!", printed);
		Assert.Contains("Bubble: Got it! Now let's hit some targets!", printed);
		Assert.Matches("Bubble: (Close!|Almost)\n", printed);
		Assert.Contains("Move: Good\n", printed);
		Assert.Contains("Move: Splendid!\n", printed);
		Assert.Contains("Bubble: Got It!", printed);
		Assert.Contains("Story text: Achievement: Tutorial", printed);
		// No level is loaded until Collect is clicked.
		Assert.Null(Application.loadedLevelName);

		game.Run("click Collect");

		Assert.True(GGStoryAchivementsController.instance.achivements[0].reported);
		Assert.True(SavedShownTutorial());
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Assert.Equal(new string[] { "TutorialStarted", "TutorialStepComplete HitWholeNumbers tries 0", "TutorialStepComplete 18x1 tries 1", "TutorialStepComplete 6x1 tries 0", "TutorialStepComplete 3x1 tries 0", "TutorialStepComplete 11x1 tries 0", "TutorialComplete" }, Analytics.instance.events);
	}

	[Fact]
	public void TheThrowTutorialFadesTheDemoDartInWhereItsDemoStarts()
	{
		Game game = new Game("tutorial").Run("throw 640 318", "throw 640 360", "throw 640 360");
		Dart dart = game.match.darts[0];
		// Steps until the demo dart is partly faded in, then checks that it moves less than 0.05
		// over the next 0.45 seconds. This shows it appears where the demo begins.
		game.runner.StepUntil(() => dart.alpha > 0 && dart.alpha < 1);
		Vector3 fadingIn = dart.transform.position;
		game.runner.StepFor(0.45f);

		Assert.Contains("Start tutorial", game.printed);
		Assert.True(Vector3.Distance(fadingIn, dart.transform.position) < 0.05f, fadingIn + " " + dart.transform.position);
	}

	[Fact]
	public void EscapeOffersASkipThatContinueDeclinesAndSkipTakes()
	{
		// Escape brings up the skip dialog, and Continue resumes, so the next throw still moves
		// the tutorial on and nothing is saved.
		Game game = new Game("tutorial").Run("wait 4", "key Escape", "click Continue", "throw 640 318", "wait 2");

		Assert.Contains("Dialog title: Skip Tutorial?", game.printed);
		Assert.Contains("Bubble: Got it! Now let's hit some targets!", game.printed);
		Assert.False(File.Exists(GGPlayerSettings.filePath));

		// Skipping ends the same way as finishing: the achievement is reported, the flag is saved
		// and the main menu is loaded.
		game.Run("key Escape", "click Skip");

		Assert.True(GGStoryAchivementsController.instance.achivements[0].reported);
		Assert.True(SavedShownTutorial());
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Assert.Contains("TutorialSkip", Analytics.instance.events);
	}
}
