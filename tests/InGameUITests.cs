/*
 * Drives the level 15 scene through InGameUIManager's panels: intro and hint, countdown with pause
 * and resume, time-out, result panel, retry and home, and the rate prompt. Load15 loads the scene
 * with Play.Load, whose callback builds the level and stores it in the level field so later steps
 * can reach it.
 */
using UnityEngine;
using Xunit;

public class InGameUITests
{
	public InGameUITests ()
	{
		Play.Fresh ();
	}

	Level15 level;

	/// <summary>
	/// Returns the field set inside the callback, so the callback must already have run when
	/// Play.Load returns.
	/// </summary>
	Level15 Load15 (float levelTime = 30)
	{
		Play.Load (15, () => {
			level = Scenes.Level15 ();
			level.levelTime = levelTime;
		});
		return level;
	}

	[Fact]
	public void Level15SwitchesGiveTheScoreAndStarsOnTheResultPanelAndOpenTheNextTwoLevels ()
	{
		Play.Win15 (Load15 ());
		InGameUIManager ui = InGameUIManager.Instance;

		Assert.Equal (new int[] { 15, 3, 1000 }, Play.results [0]);
		Assert.True (ui.infoView.gameObject.activeSelf);
		Assert.Equal ("1000/1000", ui.score.text);
		Assert.Equal (3, Scenes.StarsShown (ui));
		Assert.Contains (Play.Text (ui.infoView, "Analytics"), ui.analytics);
		Assert.Equal (3, DataManager.Instance.GetLevelStars (15));
		Assert.Equal (1000, DataManager.Instance.GetLevelScore (15));
		Assert.Equal (1, DataManager.Instance.GetLevelState (16));
		Assert.Equal (1, DataManager.Instance.GetLevelState (17));
		Assert.Equal (0, DataManager.Instance.GetLevelState (18));
	}

	[Fact]
	public void IntroShowsTheLevelAndContinueStartsItWhileTheHintBlinksAndHidesAndInfoShowsItAgain ()
	{
		Load15 ();
		InGameUIManager ui = InGameUIManager.Instance;
		Assert.Equal ("Level 15\nSwitch Off", Play.Text (ui.sloganView, "SlogansHeading"));
		Assert.Contains (Play.Text (ui.sloganView, "Slogan1"), ui.slogans);
		Assert.Equal ("Click Here To Continue", Play.Text (ui.sloganView, "ClickHereToConti"));
		Assert.Equal (ui.hint, Play.Text (ui.hintView, "Sliced Sprite/Hint"));
		Assert.False (level.isGameRunning);

		ui.OnClickToCont ();
		Assert.True (level.isGameRunning);
		Assert.False (ui.sloganView.gameObject.activeSelf);
		Assert.True (ui.hintView.gameObject.activeSelf);
		// The hint blinks off after 1 s, is back by 1.8 s and is gone by 5.3 s. OnInfo then shows
		// it for more than 4.9 s but less than 5.1 s.
		Engine.Run (1);
		Assert.False (ui.hintView.gameObject.activeSelf);
		Engine.Run (0.8f);
		Assert.True (ui.hintView.gameObject.activeSelf);
		Engine.Run (3.5f);
		Assert.False (ui.hintView.gameObject.activeSelf);

		ui.OnInfo ();
		Assert.True (ui.hintView.gameObject.activeSelf);
		Engine.Run (4.9f);
		Assert.True (ui.hintView.gameObject.activeSelf);
		Engine.Run (0.2f);
		Assert.False (ui.hintView.gameObject.activeSelf);

		ui.OnInfoBtnClick ();
		Assert.Equal ("https://www.google.co.in/#q=save electricity at home", Application.openedURL);
	}

	[Fact]
	public void TheCountdownShowsTheTimeLeftPauseFreezesItAndResumeLetsItGoOn ()
	{
		Load15 (10);
		InGameUIManager ui = InGameUIManager.Instance;
		Assert.Equal ("10", ui.timerText.text);
		Engine.Run (1);
		Assert.Equal ("10", ui.timerText.text);

		ui.OnClickToCont ();
		// With a 10 s limit, the second that passes before OnClickToCont leaves the text at 10.
		// Afterwards 7.6 s left shows as 8, and 6.6 s left after resuming shows as 7.
		Engine.Run (2.4f);
		Assert.Equal ("8", ui.timerText.text);
		ui.OnPause ();
		Assert.True (ui.pauseView.gameObject.activeSelf);
		Assert.False (Camera.main.GetComponent<AudioListener> ().enabled);
		Engine.Run (3);
		Assert.Equal ("8", ui.timerText.text);

		ui.OnResume ();
		Assert.False (ui.pauseView.gameObject.activeSelf);
		Assert.True (Camera.main.GetComponent<AudioListener> ().enabled);
		Engine.Run (1);
		Assert.Equal ("7", ui.timerText.text);
	}

	[Fact]
	public void TimeOverEndsATimedLevelAndNoStarHidesNext ()
	{
		Load15 (3);
		InGameUIManager ui = InGameUIManager.Instance;
		ui.OnClickToCont ();
		// With a 3 s limit there is no result at 2.9 s, and by 3.1 s the result is {15, 0, 0},
		// with the Next button hidden and level 16 still locked.
		Engine.Run (2.9f);
		Assert.Empty (Play.results);
		Engine.Run (0.2f);

		Assert.Equal (new int[] { 15, 0, 0 }, Play.results [0]);
		Assert.False (ui.infoView.transform.Find ("PauseView/Next_button").gameObject.activeSelf);
		Assert.Equal (0, DataManager.Instance.GetLevelState (16));
	}

	[Fact]
	public void RetryReloadsTheSameSceneAndHomeLoadsTheMenu ()
	{
		Load15 ();
		InGameUIManager first = InGameUIManager.Instance;
		first.OnPause ();
		first.OnRetry ();
		Engine.Step ();

		Assert.Equal (15, Application.loadedLevel);
		Assert.Equal (1, Time.timeScale);
		Assert.False (DataManager.isGamePaued);
		// Uses == rather than Assert.Null, since a destroyed engine object equals null only
		// through the overloaded operator.
		Assert.True (first == null);
		Assert.NotNull (InGameUIManager.Instance);

		InGameUIManager.Instance.OnHome ();
		Assert.Equal ("Menu", Application.loadedLevelName);
		Assert.True (DataManager.isHomeClicked);
	}

	[Fact]
	public void TheRatePromptShowsAfterLevel15UntilThePlayerRates ()
	{
		Play.Win15 (Load15 ());
		RateUsView rate = DataManager.Instance.rateUsView;
		Assert.True (rate.gameObject.activeSelf);

		rate.OnRateUs ();
		Assert.False (rate.gameObject.activeSelf);
		// After the player has rated, a second win leaves the prompt hidden even 3 s later.
		InGameUIManager.Instance.OnRetry ();
		Engine.Step ();
		// Passes the level field, which holds the level the load callback stored last.
		Play.Win15 (level);
		Assert.Equal (2, Play.results.Count);
		Engine.Run (3);
		Assert.False (rate.gameObject.activeSelf);
	}
}
