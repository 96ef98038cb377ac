/*
 * Covers the level select and the tilt camera. Buttons for level 15, unlocked with 2 stars, and
 * locked level 18 are built for scene 0. The test checks their display and clicks, then wins level
 * 15 and goes to the next level.
 */
using UnityEngine;
using Xunit;

public class MenuTests
{
	public MenuTests ()
	{
		Play.Fresh ();
	}

	/// <summary>
	/// A level button with open and locked children and three star renderers.
	/// </summary>
	static LevelButtonFixtures Button (int level, Sprite[] stars, Sprite sad)
	{
		LevelButtonFixtures button = Scenes.Add<LevelButtonFixtures> ("Level" + level + "Button");
		button.level = level;
		button.openTransform = Scenes.Make ("Open", button.transform).transform;
		button.loackedTransform = Scenes.Make ("Locked", button.transform).transform;
		button.starsComp = new SpriteRenderer[3];
		for (int i = 0; i < 3; i++) {
			button.starsComp [i] = Scenes.Add<SpriteRenderer> ("Star" + i, button.transform);
		}
		button.stars = stars;
		button.sadStar = sad;
		return button;
	}

	[Fact]
	public void ALevelButtonShowsItsStateAndStarsAndOpensOnlyAnOpenLevelAfterWhichNextLoadsTheOneAfter ()
	{
		DataManager data = Scenes.Add<DataManager> ("DataManager");
		data.rateUsView = Scenes.Add<RateUsView> ("RateUs", data.transform);
		data.UnloackLevel (15);
		data.SetLevelStars (15, 2, 600);
		Sprite[] stars = { new Sprite ("1"), new Sprite ("2"), new Sprite ("3") };
		Sprite sad = new Sprite ("sad");
		LevelButtonFixtures open = null, locked = null;
		Level15 level = null;
		// Called on each scene load: scene 0 gets the two buttons and scene 15 gets the level.
		Engine.sceneBuilder = n => {
			if (n == 0) {
				open = Button (15, stars, sad);
				locked = Button (18, stars, sad);
			} else if (n == 15) {
				level = Scenes.Level15 ();
			}
		};
		Application.LoadLevel (0);
		Engine.Step ();
		Assert.True (open.openTransform.gameObject.activeSelf && !open.loackedTransform.gameObject.activeSelf);
		Assert.True (locked.loackedTransform.gameObject.activeSelf && !locked.openTransform.gameObject.activeSelf);
		// A level with 2 stars shows two star sprites and then the sad one; a locked level shows
		// three sad ones.
		Assert.Equal (new Sprite[] { stars [0], stars [1], sad }, System.Array.ConvertAll (open.starsComp, s => s.sprite));
		Assert.Equal (new Sprite[] { sad, sad, sad }, System.Array.ConvertAll (locked.starsComp, s => s.sprite));

		// Clicking the locked button leaves scene 0 loaded.
		locked.OnButtonClick ();
		Assert.Equal (0, Application.loadedLevel);
		open.OnButtonClick ();
		Assert.Equal (15, Application.loadedLevel);

		Engine.Step ();
		Play.Win15 (level);
		// Next after winning level 15 loads scene 16 and sets the current level to 16.
		InGameUIManager.Instance.OnNext ();
		Assert.Equal (16, Application.loadedLevel);
		Assert.Equal (16, DataManager.currentLevel);
	}

	[Fact]
	public void TheTiltCameraMovesForwardSidewaysByTiltAndEasesBackInside30 ()
	{
		CamSmooth cam = Scenes.Add<CamSmooth> ("TiltCamera");
		// With a sideways tilt of 0.5, after 1 s the camera has moved 100 forward and 25 to the
		// side.
		Input.acceleration = new Vector3 (0.5f, 0, 0);
		Engine.Run (1);
		Assert.Equal (new Vector3 (25, 0, 100), cam.transform.position);

		// After 2 s the side offset stays between 30 and 30.34 while forward reaches 200.
		Engine.Run (1);
		Assert.InRange (cam.transform.position.x, 30f, 30.34f);
		Assert.Equal (200, cam.transform.position.z, 2);
		// With the tilt gone, x settles to 30 within 0.2 s.
		Input.acceleration = Vector3.zero;
		Engine.Run (0.2f);
		Assert.Equal (30, cam.transform.position.x, 3);
	}
}
