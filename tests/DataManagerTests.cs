/*
 * Checks how DataManager keeps level progress. A first launch opens only level 1, and saved stars,
 * scores, unlocks and the rate flag come back when a new DataManager is added after Engine.Reset.
 * The message after level 23 depends on the total stars held. xUnit builds a new instance for each
 * fact, so the constructor's Play.Fresh runs before every one.
 */
using UnityEngine;
using Xunit;

public class DataManagerTests
{
	public DataManagerTests ()
	{
		Play.Fresh ();
	}

	[Fact]
	public void AFirstLaunchOpensLevelOneOnlyAndARelaunchReadsTheBestSavedProgress ()
	{
		DataManager data = Scenes.Add<DataManager> ("DataManager");
		Assert.Same (data, DataManager.Instance);
		Assert.Equal (1, data.GetLevelState (1));
		for (int i = 2; i <= 23; i++) {
			Assert.Equal (0, data.GetLevelState (i));
		}
		Assert.False (data.IsRateUs ());

		// The best stars (2) and the best score (900) are kept separately for level 3, even though
		// they come from different calls.
		data.SetLevelStars (3, 2, 600);
		data.SetLevelStars (3, 1, 900);
		data.SetLevelStars (4, 1);
		data.UnloackLevel (5);
		data.UnloackLevel (24);
		data.SetRateUs (true);
		Assert.Equal (2, data.GetLevelStars (3));
		Assert.Equal (900, data.GetLevelScore (3));

		Engine.Reset ();
		DataManager relaunched = Scenes.Add<DataManager> ("DataManager");
		Assert.Same (relaunched, DataManager.Instance);
		Assert.Equal (2, relaunched.GetLevelStars (3));
		Assert.Equal (900, relaunched.GetLevelScore (3));
		// 3 is level 3's two stars plus level 4's one. Level 4 was set without a score, so the
		// score total is level 3's 900 alone.
		Assert.Equal (3, relaunched.GetAllLevelStars ());
		Assert.Equal (900, relaunched.GetAllLevelScore ());
		Assert.Equal (1, relaunched.GetLevelState (5));
		Assert.Equal (0, relaunched.GetLevelState (6));
		Assert.True (relaunched.IsRateUs ());
	}

	[Fact]
	public void AfterLevel23TheFinalMessageDependsOnHoldingAll69Stars ()
	{
		// Each pass starts fresh. 22 levels at 3 stars plus 3 for level 23 make 69, while 2 stars
		// each make 47.
		foreach (int earlierStars in new int[] { 3, 2 }) {
			Play.Fresh ();
			DataManager.currentLevel = 23;
			Play.Load (23, () => Scenes.Common ("Reusable Cups", "Hand a cup to each person.", "reusable cups"));
			for (int i = 1; i <= 22; i++) {
				DataManager.Instance.SetLevelStars (i, earlierStars);
			}
			InGameUIManager ui = InGameUIManager.Instance;
			// The info panel is up 4 s after the level ends, and 1.5 s later the final panel has
			// replaced it.
			Events.RaiseOnLevelOver (23, 3, 1000);
			Engine.Run (4);
			Assert.True (ui.infoView.gameObject.activeSelf);
			Engine.Run (1.5f);

			Assert.True (ui.finalView.gameObject.activeSelf);
			Assert.False (ui.infoView.gameObject.activeSelf);
			string message = Play.Text (ui.finalView, "Message");
			Assert.StartsWith (earlierStars == 3 ? "Congratulations" : "Make earth even happier", message);
		}
	}
}
