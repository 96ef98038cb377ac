/*
 * Plays levels 1 to 7 and 10 to 12 one test at a time, each from a fresh launch. Play.Level builds
 * a level's scene from small hand-made objects and starts it. The test then drives the level with
 * presses, drops, finger touches and engine steps or timed runs. It checks what the level shows
 * along the way and the level, stars and score triple it reports into Play.results. Play.results,
 * the engine's object list and Input.touches are shared statics, so each test relies on the
 * constructor's reset.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// Levels 1 to 7 and 10 to 12, each played through to the result it reports.
/// </summary>
public class LevelTests
{
	/// <summary>
	/// xUnit builds a new instance for every test, so the reset here runs before each one and
	/// leaves no objects, progress or results from an earlier test.
	/// </summary>
	public LevelTests ()
	{
		Play.Fresh ();
	}

	/// <summary>
	/// A power meter with five child bars, "Bar0" to "Bar4", all inactive at first, so a bar that
	/// is later active shows that the level raised the meter.
	/// </summary>
	static PowerMeter Meter ()
	{
		PowerMeter meter = Scenes.Add<PowerMeter> ("Meter");
		for (int i = 0; i < 5; i++) {
			Scenes.Make ("Bar" + i, meter.transform).SetActive (false);
		}
		return meter;
	}

	[Fact]
	public void Level1ShuttingTheTapSoonAfterEachSpitScoresAndTheLevelEndsAfterTheLastSpit ()
	{
		Level1 level = Play.Level<Level1> (1, l => {
			l.standingManSprite = Scenes.Make ("Standing", l.transform);
			l.bendedManSprite = Scenes.Make ("Bended", l.transform);
			l.waterOffSprite = Scenes.Make ("WaterOff", l.transform);
			l.waterOnSprite = Scenes.Make ("WaterOn", l.transform);
			l.bendedManSprite.SetActive (false);
			l.waterOnSprite.SetActive (false);
			l.nullSound = Scenes.Sound ("Null");
			l.spitSound = Scenes.Sound ("Spit");
		});
		// Level 1 never sets levelIsTimeBase, and the timer's panel is asserted hidden.
		Assert.False (InGameUIManager.Instance.timerText.transform.parent.gameObject.activeSelf);
		// Waits for the man to bend; the tap is then pressed once to turn the water on before the
		// spits begin.
		Play.Until (() => level.bendedManSprite.activeSelf);
		level.OnWaterNull ();
		Assert.True (level.waterOnSprite.activeSelf);

		// Five rounds: in each, once the man stands with the water running, the tap is shut half a
		// second later and must turn off at once.
		for (int spit = 0; spit < 5; spit++) {
			Play.Until (() => !level.bendedManSprite.activeSelf && level.waterOnSprite.activeSelf);
			Engine.Run (0.5f);
			level.OnWaterNull ();
			Assert.False (level.waterOnSprite.activeSelf);
		}
		// The score is read before the end so it can be compared with the score the level reports.
		string score = InGameUIManager.Instance.score.text;
		// The level reports nothing within 2.4 s of the last shut-off and reports once 2.6 s have
		// passed.
		Engine.Run (2.4f);
		Assert.Empty (Play.results);
		Engine.Run (0.2f);
		Assert.Equal (new int[] { 1, 3, int.Parse (score) }, Play.results [0]);
		// Shutting 0.5 s after each spit gives 3 stars and a score between 930 and 945.
		Assert.InRange (Play.results [0] [2], 930, 945);
	}

	[Fact]
	public void Level2PanelsDroppedNearFreeSlotsSnapInAndOthersSlideBackAndGo ()
	{
		List<Transform> slots = new List<Transform> ();
		Level2 level = Play.Level<Level2> (2, l => {
			// A 20 s timed level, so the result comes when the time runs out.
			l.levelIsTimeBase = true;
			l.levelTime = 20;
			l.solarPanelPrefab = Play.Panel ();
			// Eight slots 2 apart at y 3: x = (i - 4) * 2, from -8 to 6.
			l.solarPanelRefTransform = Play.Slots (slots, 8, 2);
			l.solarPanelSpawnPoint = Play.Make ("Spawn", 0, -4).transform;
			l.dropSound = Scenes.Sound ("Drop");
		});
		// (5, -1) is over 4 units from the nearest slots at (4, 3) and (6, 3). The panel slides
		// back and is gone within 0.6 s.
		Play.Drag (new Vector3 (5, -1, 0), level.OnSolarTouch);
		Engine.Run (0.6f);
		Assert.Empty (Play.FindAll ("Panel(Clone)"));

		foreach (Transform slot in slots) {
			// Each drop lands 0.71 units off a slot, diagonally, and snaps onto it.
			Play.Drag (slot.position + new Vector3 (0.5f, 0.5f, 0), level.OnSolarTouch);
		}
		// A drop onto the already filled first slot adds no ninth panel.
		Play.Drag (slots [0].position, level.OnSolarTouch);
		Engine.Run (0.6f);
		List<GameObject> panels = Play.FindAll ("Panel(Clone)");
		Assert.Equal (8, panels.Count);
		for (int i = 0; i < 8; i++) {
			// Snapped panels sit exactly on their slots at full scale, in slot order.
			Assert.True (panels [i].transform.position == slots [i].position);
			Assert.True (panels [i].transform.localScale == Vector3.one);
		}

		// Once the 20 s run out, the eight placed panels report 2 stars and 533.
		Engine.Run (20);
		Assert.Equal (new int[] { 2, 2, 533 }, Play.results [0]);
	}

	[Fact]
	public void Level3BalloonsRiseFromBelowAndEachPopSpeedsTheBladeAndEveryTenRaiseTheMeter ()
	{
		Level3 level = Play.Level<Level3> (3, l => {
			l.levelIsTimeBase = true;
			l.levelTime = 60;
			GameObject balloon = Scenes.Make ("Balloon");
			balloon.AddComponent<tk2dUIItem> ();
			balloon.AddComponent<Translator> ();
			l.balloonPrefab = Engine.Prefab (balloon);
			l.balloonPopPrefab = Engine.Prefab (Scenes.Make ("Pop"));
			l.blade = Scenes.Add<Rotator> ("Blade");
			l.powerMeter = Meter ();
			l.ballonPopSound = Scenes.Sound ("PopSound");
			l.windMillSound = Scenes.Sound ("Wind");
			l.topPosition = Scenes.Add<tk2dCameraAnchor> ("Top");
			l.bottomPosisiton = Scenes.Add<tk2dCameraAnchor> ("Bottom");
			l.leftPosisiton = Scenes.Add<tk2dCameraAnchor> ("Left");
			l.rightPosisiton = Scenes.Add<tk2dCameraAnchor> ("Right");
		});
		// Counts pops until the level reports, one balloon at a time.
		for (int pop = 1; Play.results.Count == 0; pop++) {
			Play.Until (() => Play.FindAll ("Balloon(Clone)").Count > 0);
			Transform balloon = Play.FindAll ("Balloon(Clone)") [0].transform;
			// Balloons spawn at y -7 with x within ±4.67, and rise by the next frame.
			Assert.Equal (-7f, balloon.position.y, 3);
			Assert.InRange (balloon.position.x, -4.67f, 4.67f);
			Engine.Step ();
			Assert.True (balloon.position.y > -7f);

			balloon.GetComponent<tk2dUIItem> ().Press ();
			// Each pop adds 0.2 to the blade speed: after the third pop it is 0.6. The meter stays
			// empty until the tenth pop.
			Assert.Equal (0.2f * pop, level.blade.speed, 3);
			Assert.Equal (pop >= 10, level.powerMeter.energyLevel > 0);
			Engine.Step ();
			// The popped balloon is destroyed by the next frame, and Unity's equality then reports
			// it as null.
			Assert.True (balloon == null);
		}
		// The blade has turned from its start and the meter's fourth bar is lit.
		Assert.False (level.blade.transform.right == Vector3.right);
		Assert.True (level.powerMeter.transform.GetChild (3).gameObject.activeSelf);
		Assert.Equal (new int[] { 3, 3, 800 }, Play.results [0]);
	}

	[Fact]
	public void Level4FourWastesOrThreeDungsDroppedAtThePlantRaiseTheMeterByOne ()
	{
		Level4 level = Play.Level<Level4> (4, l => {
			l.levelIsTimeBase = true;
			l.levelTime = 120;
			l.cowDungPrefab = Play.Prefab<tk2dUIItem> ("Dung");
			l.junkFoodPrefabs = new GameObject[] { Play.Prefab<tk2dUIItem> ("Waste") };
			l.cowDungPoints = new Transform[] { Play.Make ("DungPoint", -6, -3).transform };
			l.junkFoodPoints = new Transform[] { Play.Make ("JunkPoint", 6, -3).transform };
			l.recyclePoint = Play.Make ("Recycle", 0, 2).transform;
			l.powerMeter = Meter ();
			l.cow = Scenes.Add<AudioSource> ("Cow");
			l.gasRelease = Scenes.Add<AudioSource> ("Gas");
			l.stoveOn = Scenes.Add<AudioSource> ("StoveOnSound");
			l.drop = Scenes.Add<AudioSource> ("DropSound");
			l.stove = new GameObject[] { Scenes.Make ("StoveOff"), Scenes.Make ("StoveOn") };
			l.stove [1].SetActive (false);
			l.flow = Scenes.Make ("Flow");
			l.flow.SetActive (false);
		});
		// By 1.6 s a dung item has spawned at its point (-6, -3), far from the plant at (0, 2).
		Engine.Run (1.6f);
		tk2dUIItem far = Play.FindAll ("Dung(Clone)") [0].GetComponent<tk2dUIItem> ();
		// Released where it spawned, it stays, adds no energy and leaves the stove off.
		far.Release ();
		Engine.Run (1);
		Assert.True (far != null);
		Assert.Equal (0, level.powerMeter.energyLevel);
		Assert.True (level.stove [0].activeSelf);

		HashSet<GameObject> fed = new HashSet<GameObject> ();
		int dung = 0, waste = 0;
		// Feeds every newly seen item to the plant each frame. The 100 s cap stops the loop before
		// the 120 s timer could end the level.
		while (Play.results.Count == 0 && Time.time < 100) {
			foreach (GameObject item in Play.FindAll ("Dung(Clone)")) {
				if (fed.Add (item)) {
					dung++;
					Play.Drop (item.GetComponent<tk2dUIItem> (), level.recyclePoint.position);
					// Dropped again while it fades, it counts once.
					Play.Drop (item.GetComponent<tk2dUIItem> (), level.recyclePoint.position);
				}
			}
			foreach (GameObject item in Play.FindAll ("Waste(Clone)")) {
				if (fed.Add (item)) {
					waste++;
					Play.Drop (item.GetComponent<tk2dUIItem> (), level.recyclePoint.position);
				}
			}
			Engine.Step ();
		}
		Assert.Equal (new int[] { 4, 3, 1000 }, Play.results [0]);
		// Integer division counts the meter raises: for example 12 wastes and 6 dungs give 3 + 2 =
		// 5.
		Assert.Equal (5, waste / 4 + dung / 3);
		// When the level ends the stove switches to its on object and the flow shows.
		Assert.True (level.stove [1].activeSelf && level.flow.activeSelf && !level.stove [0].activeSelf);
	}

	/// <summary>
	/// Three bowls and three caps along y -4, with gas points at x -8, 0 and 8 on y 2 and a knob
	/// below each gas point.
	/// </summary>
	Level5 Level5 ()
	{
		return Play.Level<Level5> (5, l => {
			l.levelIsTimeBase = true;
			l.levelTime = 60;
			l.bowl1 = Play.Add<tk2dUIItem> ("Bowl1", -6, -4);
			l.bowl2 = Play.Add<tk2dUIItem> ("Bowl2", -4, -4);
			l.bowl3 = Play.Add<tk2dUIItem> ("Bowl3", -2, -4);
			l.bowl1Cap = Play.Add<tk2dUIItem> ("Cap1", 2, -4);
			l.bowl2Cap = Play.Add<tk2dUIItem> ("Cap2", 4, -4);
			l.bowl3Cap = Play.Add<tk2dUIItem> ("Cap3", 6, -4);
			l.gasPoints = new Transform[3];
			l.knobs = new tk2dUIItem[3];
			l.gasFlames = new GameObject[3];
			for (int i = 0; i < 3; i++) {
				l.gasPoints [i] = Play.Make ("Gas" + i, -8 + 8 * i, 2).transform;
				l.knobs [i] = Play.Add<tk2dUIItem> ("Knob" + i, -8 + 8 * i, 0);
				l.gasFlames [i] = Scenes.Make ("Flame" + i);
				l.gasFlames [i].SetActive (false);
			}
			l.knobeSound = Scenes.Sound ("Knob");
			l.gasSound = Scenes.Sound ("GasSound");
			l.lidSound = Scenes.Sound ("Lid");
		});
	}

	/// <summary>
	/// Cooks all three bowls; flamesFirst turns the knobs before any bowl is placed.
	/// </summary>
	static void Cook (Level5 level, bool flamesFirst)
	{
		tk2dUIItem[] bowls = { level.bowl1, level.bowl2, level.bowl3 };
		tk2dUIItem[] caps = { level.bowl1Cap, level.bowl2Cap, level.bowl3Cap };
		for (int i = 0; i < 3 && flamesFirst; i++) {
			level.knobs [i].Press ();
		}
		// Each bowl is dropped a unit right of its gas point. The first bowl is then dropped again
		// right on its own point.
		for (int i = 0; i < 3; i++) {
			Play.Drop (bowls [i], level.gasPoints [i].position + Vector3.right);
			Play.Drop (bowls [0], level.gasPoints [0].position);
		}
		Engine.Run (0.6f);
		for (int i = 0; i < 3; i++) {
			// Bowls dropped a unit off snap exactly onto their gas points. Caps then go a unit
			// above their bowls, and the first cap is dropped again.
			Assert.True (bowls [i].transform.position == level.gasPoints [i].position);
			Play.Drop (caps [i], bowls [i].transform.position + Vector3.up);
			Play.Drop (caps [0], bowls [0].transform.position);
		}
		Engine.Run (0.6f);
		// With bowls and lids already placed, each knob lights its flame at once.
		for (int i = 0; i < 3 && !flamesFirst; i++) {
			level.knobs [i].Press ();
			Assert.True (level.gasFlames [i].activeSelf);
		}
		// One more frame, after which the result is read from Play.results.
		Engine.Step ();
	}

	[Fact]
	public void Level5BowlsThenLidsThenFlamesGiveTheFullScoreAndFlamesFirstLoseAPhase ()
	{
		Cook (Level5 (), false);
		Assert.Equal (new int[] { 5, 3, 1000 }, Play.results [0]);

		// Resets between the two runs so that results[0] is the second run's result.
		Play.Fresh ();
		Cook (Level5 (), true);
		// Lighting the flames first costs a star: 2 stars and 668 instead of 3 and 1000.
		Assert.Equal (new int[] { 5, 2, 668 }, Play.results [0]);
	}

	[Fact]
	public void Level6AnItemOnTheBinOfItsKindScoresAWrongBinShowsTheWrongSignAndAMissReturnsIt ()
	{
		// The bins' order: bin i stands at x = -9 + 3i, y 3, so the Paper bin is at (6, 3).
		string[] kinds = { "Plastic", "Food", "Glass", "Electronic", "AluminiumSteel", "Paper", "Wood" };
		Level6 level = Play.Level<Level6> (6, l => {
			l.bins = new Transform[7];
			for (int i = 0; i < 7; i++) {
				l.bins [i] = Play.Make (kinds [i] + "Bin", -9 + 3 * i, 3).transform;
			}
			l.items = new tk2dUIItem[] { Play.Add<tk2dUIItem> ("Bottle", -2, -4), Play.Add<tk2dUIItem> ("Jar", 0, -4), Play.Add<tk2dUIItem> ("News", 2, -4) };
			l.items [0].tag = "Plastic";
			l.items [1].tag = "Glass";
			l.items [2].tag = "Paper";
			l.dropSound = Scenes.Sound ("Drop");
			l.rightWrongSound = Scenes.Sound ("RightWrong");
			l.rightWrongSign = new GameObject[] { Engine.Prefab (Scenes.Make ("Right")), Engine.Prefab (Scenes.Make ("Wrong")) };
		});
		// The source's clip shows which of the two sounds played last: clips[0] for right,
		// clips[1] for wrong.
		AudioSource said = level.rightWrongSound.GetComponent<AudioSource> ();
		Play.Drop (level.items [0], level.bins [0].position);
		Assert.Same (level.rightWrongSound.clips [0], said.clip);
		Assert.Single (Play.FindAll ("Right(Clone)"));
		Play.Drop (level.items [0], level.bins [0].position);

		// Glass on the Plastic bin plays the wrong clip and spawns one Wrong sign.
		Play.Drop (level.items [1], level.bins [0].position);
		Assert.Same (level.rightWrongSound.clips [1], said.clip);
		Assert.Single (Play.FindAll ("Wrong(Clone)"));

		// (0, -1) is near no bin; after 0.6 s the paper is back at its start (2, -4), and the
		// level has not ended.
		Play.Drop (level.items [2], new Vector3 (0, -1, 0));
		Engine.Run (0.6f);
		Assert.True (level.items [0] == null && level.items [2].transform.position == new Vector3 (2, -4, 0));
		Assert.Empty (Play.results);

		Play.Drop (level.items [2], level.bins [5].position);
		// The paper on the Paper bin ends the level, here with 0 stars and 166.
		Assert.Equal (new int[] { 6, 0, 166 }, Play.results [0]);
	}

	/// <summary>
	/// A pipe piece whose ItemData carries its key and whether it belongs to the big kit.
	/// </summary>
	static tk2dUIItem Kit (string key, bool big, float x, float y)
	{
		tk2dUIItem item = Play.Add<tk2dUIItem> ("Pipe" + key, x, y);
		ItemData data = item.gameObject.AddComponent<ItemData> ();
		data.stringData = key;
		data.boolData = big;
		return item;
	}

	[Fact]
	public void Level7PiecesOfBothKitsDraggedNearTheirSlotsArePlacedOthersReturn ()
	{
		Level7 level = Play.Level<Level7> (7, l => {
			l.levelIsTimeBase = true;
			l.levelTime = 60;
			l.bigKit = new tk2dUIItem[] { Kit ("B1", true, -4, 2) };
			l.smallKit = new tk2dUIItem[] { Kit ("S1", false, -4, -2) };
			l.pipeSound = Scenes.Sound ("Pipe");
		});
		tk2dUIItem big = level.bigKit [0], small = level.smallKit [0];
		Vector3 scattered = small.transform.position;
		// At start the small piece is moved from (-4, -2) to an x between -1 and 0.
		Assert.InRange (scattered.x, -1f, 0f);

		// A finger at (0, 4), far from the piece's start, sends it back to where it lay.
		Play.Drag (new Vector3 (0, 4, 0), small.Press);
		Engine.Run (0.6f);
		Assert.True (small.transform.position == scattered);

		// A finger 0.3 units from the piece's start places it exactly there. One kit done is not
		// enough to end the level.
		Play.Drag (new Vector3 (-4.3f, -2, 0), small.Press);
		Engine.Run (0.6f);
		Assert.True (small.transform.position == new Vector3 (-4, -2, 0));
		Assert.Empty (Play.results);

		// Placing the big kit's piece completes both kits: 3 stars and 1000.
		Play.Drag (new Vector3 (-4, 2.3f, 0), big.Press);
		Assert.Equal (new int[] { 7, 3, 1000 }, Play.results [0]);
	}

	[Fact]
	public void Level10FoodOnAPlateAddsItsPortionAndAPlateAtItsExactTotalCountsAndGoes ()
	{
		// Plate totals follow from the drops: plate 1 takes 2 + 4 = 6, plate 2 takes 4 + 5 = 9,
		// plate 3 takes 5 + 5 = 10.
		float[] portions = { 2, 4, 4, 5, 5, 5 };
		Level10 level = Play.Level<Level10> (10, l => {
			l.levelIsTimeBase = true;
			l.levelTime = 30;
			l.plat1 = Play.Make ("Plate1", -5, 0).transform;
			l.plat2 = Play.Make ("Plate2", 0, 0).transform;
			l.plat3 = Play.Make ("Plate3", 5, 0).transform;
			l.foodItems = new tk2dUIItem[portions.Length];
			for (int i = 0; i < portions.Length; i++) {
				l.foodItems [i] = Play.Add<tk2dUIItem> ("Food" + i, i - 3, -4);
				l.foodItems [i].gameObject.AddComponent<ItemData> ().floatData = portions [i];
			}
		});
		tk2dUIItem[] food = level.foodItems;
		Transform plate2 = level.plat2, plate3 = level.plat3;
		Play.Drop (food [0], level.plat1.position);
		Play.Drop (food [1], level.plat1.position);
		Play.Drop (food [2], plate2.position);
		Engine.Step ();
		// Plate 1 reached its total and is gone with its food by the next frame. Plate 2, holding
		// only 4, stays.
		Assert.True (level.plat1 == null && food [0] == null);
		Assert.True (plate2 != null);

		Play.Drop (food [3], plate2.position);
		Play.Drop (food [4], plate3.position);
		Play.Drop (food [5], plate3.position);
		Engine.Step ();
		Assert.True (plate2 == null && plate3 == null);
		Assert.Equal (new int[] { 10, 3, 1000 }, Play.results [0]);
	}

	[Fact]
	public void Level11PeopleDroppedOnThePassingCarRideAtMostFiveAWave ()
	{
		Level11 level = Play.Level<Level11> (11, l => {
			l.car = Scenes.Sound ("Car").transform;
			l.startingEndingPos = new Transform[] { Play.Make ("Start", -8, 0).transform, Play.Make ("End", 8, 0).transform };
			l.mans = new tk2dUIItem[7];
			for (int i = 0; i < 7; i++) {
				l.mans [i] = Play.Add<tk2dUIItem> ("Man" + i, -6 + 2 * i, -4);
			}
		});
		// Runs 3 s before any drop, with the car's position read after that.
		Engine.Run (3);
		// Man 0 is dropped once here and again in the loop.
		Play.Drop (level.mans [0], level.car.position);
		for (int i = 0; i < 6; i++) {
			Play.Drop (level.mans [i], level.car.position);
		}
		Engine.Run (0.6f);
		// Only five of the six men ride. Man 5 returns to his start (-6 + 2 * 5, -4).
		Assert.Equal (5, System.Array.FindAll (level.mans, m => m == null).Length);
		Assert.True (level.mans [5].transform.position == new Vector3 (4, -4, 0));

		// After 5 s more, the refused man 5 can ride; the level reports only after man 6.
		Engine.Run (5);
		Play.Drop (level.mans [5], level.car.position);
		Assert.Empty (Play.results);
		Play.Drop (level.mans [6], level.car.position);
		Assert.Equal (new int[] { 11, 2, 636 }, Play.results [0]);
	}

	[Fact]
	public void Level12TheVehiclePickedSetsTheStarsAndAHeldSingleFingerDrivesItToTheEnd ()
	{
		Level12 level = Play.Level<Level12> (12, l => {
			l.levelIsTimeBase = true;
			l.levelTime = 20;
			l.wayPoints = new Transform[] { Play.Make ("Way0", -9, 0).transform, Play.Make ("Way1", 9, 0).transform };
			l.car = Play.Add<Animator> ("Car", -9, 0).transform;
			l.bike = Play.Add<Animator> ("Bike", -9, 0).transform;
			l.cycle = Play.Add<Animator> ("Cycle", -9, 0).transform;
			foreach (Transform vehicle in new Transform[] { l.car, l.bike, l.cycle }) {
				vehicle.GetComponent<Animator> ().enabled = false;
			}
			l.text = Scenes.Make ("PickText");
			l.text.SetActive (false);
		});
		Assert.True (level.text.activeSelf);
		// Cycle is picked before car. Only the cycle's animator turns on and the pick text hides,
		// so the first pick stands.
		level.gameObject.SendMessage ("OnSelectCycle");
		level.gameObject.SendMessage ("OnSelectCar");
		Assert.False (level.text.activeSelf);
		Assert.True (level.cycle.GetComponent<Animator> ().enabled);
		Assert.False (level.car.GetComponent<Animator> ().enabled);

		// Two fingers held for 0.5 s leave the cycle at its start.
		Input.touches = new Touch[2];
		Engine.Run (0.5f);
		Assert.True (level.cycle.position == new Vector3 (-9, 0, 0));

		Play.Finger (Vector3.zero);
		Play.Until (() => Play.results.Count > 0);
		// For example, gameTime 1.75 gives Lerp(500, 1000, 18.25 / 20) = 956.25, reported as 956.
		Assert.Equal (new int[] { 12, 3, (int)Mathf.Lerp (500, 1000, (20 - level.gameTime) / 20f) }, Play.results [0]);
		Assert.InRange (level.gameTime, 1.5f, 2f);
	}
}
