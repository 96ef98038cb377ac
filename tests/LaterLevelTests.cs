/*
 * Each fact builds its level with Play.Level, whose callback wires prefabs, points and sounds into
 * the new component. It then drives the level by pressing tk2dUIItem buttons, dropping or dragging
 * objects, placing the finger and advancing engine time. Finally it checks the first entry of
 * Play.results, an array of level, stars and score. Positions are compared with Vector3's tolerant
 * == inside Assert.True, because Assert.Equal would use the exact Equals.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// Levels 13, 14 and 16 to 23, each played through to the result it reports.
/// </summary>
public class LaterLevelTests
{
	public LaterLevelTests ()
	{
		Play.Fresh ();
	}

	/// <summary>
	/// Adds a BoxCollider at (x, y), under parent if one is given, and returns its GameObject.
	/// trigger chooses between a trigger collider and a solid one.
	/// </summary>
	static GameObject Box (string name, float x, float y, bool trigger, Transform parent = null)
	{
		BoxCollider box = Play.Add<BoxCollider> (name, x, y, parent);
		box.isTrigger = trigger;
		return box.gameObject;
	}

	[Fact]
	public void Level13TheSummedReactionTimeToThreeLightsGivesTheStars ()
	{
		// Three lights answered after 0.25 s each sum to 0.75 s and give {13, 3, 1000}. Answered
		// after 1 s each, they sum to 3 s and give {13, 2, 500}. Each pass starts fresh, so the
		// results hold one entry.
		foreach (float delay in new float[] { 0.25f, 1f }) {
			Play.Fresh ();
			Level13 level = Play.Level<Level13> (13, l => {
				l.onLight = Scenes.Make ("Light").transform;
				l.onLight.gameObject.SetActive (false);
				l.lightSound = Scenes.Sound ("LightSound");
			});
			for (int light = 0; light < 3; light++) {
				Assert.Empty (Play.results);
				Play.Until (() => level.onLight.gameObject.activeSelf);
				Engine.Run (delay);
				level.OnLightTouch ();
				Assert.False (level.onLight.gameObject.activeSelf);
			}
			Assert.Equal (delay < 0.5f ? new int[] { 13, 3, 1000 } : new int[] { 13, 2, 500 }, Play.results [0]);
		}
	}

	[Fact]
	public void Level14FoodAtTheSecondPlaceCountsAtTheFirstItDoesNotElsewhereItReturns ()
	{
		Level14 level = Play.Level<Level14> (14, l => {
			l.foodPrefabs = new GameObject[] { Play.Prefab<tk2dUIItem> ("Food") };
			l.junkFoodPoints = new Transform[] { Play.Make ("Throw", 0, -4).transform };
			l.refrigaratorPoints = new Transform[] { Play.Make ("Bin", -6, 3).transform, Play.Make ("Fridge", 6, 3).transform };
			l.placeSound = Scenes.Sound ("Place");
			l.sound = Scenes.Sound ("RightWrong");
			l.rs = Engine.Prefab (Scenes.Make ("Right"));
			l.ws = Engine.Prefab (Scenes.Make ("Wrong"));
			l.pos = Play.Make ("SignPoint", 0, 4).transform;
		});
		AudioSource said = level.sound.GetComponent<AudioSource> ();
		// No food exists after 1.5 s; one more step spawns the first.
		Engine.Run (1.5f);
		Assert.Empty (Play.FindAll ("Food(Clone)"));
		Engine.Step ();
		tk2dUIItem first = Play.FindAll ("Food(Clone)") [0].GetComponent<tk2dUIItem> ();
		// Dropped near the first place, the Bin at (-6, 3), the first food plays clips[1] and
		// leaves one Wrong sign. Its later drop near the second place neither changes the clip nor
		// adds a sign.
		Play.Drop (first, new Vector3 (-6, 2, 0));
		Play.Drop (first, new Vector3 (6, 2, 0));
		Assert.Same (level.sound.clips [1], said.clip);
		Assert.Single (Play.FindAll ("Wrong(Clone)"));

		HashSet<GameObject> sorted = new HashSet<GameObject> (Play.FindAll ("Food(Clone)"));
		int thrown = 1;
		// Steps until the level reports. Each food not seen before is dropped at the origin,
		// checked to be back at the throw point (0, -4) after 0.6 s, and then dropped near the
		// second place, which plays clips[0].
		for (Engine.Step (); Play.results.Count == 0; Engine.Step ()) {
			foreach (GameObject food in Play.FindAll ("Food(Clone)")) {
				if (sorted.Add (food)) {
					thrown++;
					tk2dUIItem item = food.GetComponent<tk2dUIItem> ();
					Play.Drop (item, Vector3.zero);
					Engine.Run (0.6f);
					Assert.True (food.transform.position == new Vector3 (0, -4, 0));
					Play.Drop (item, new Vector3 (5, 2, 0));
					Assert.Same (level.sound.clips [0], said.clip);
				}
			}
		}
		Assert.Equal (15, thrown);
		// 15 foods with 14 of them counted: 14000 / 15 = 933.3, reported as 933.
		Assert.Equal (new int[] { 14, 3, 933 }, Play.results [0]);
	}

	[Fact]
	public void Level16ANewPanelSurvivesAnEarlierOnesReturnAndFilledSlotsEndTheLevel ()
	{
		List<Transform> slots = new List<Transform> ();
		Level16 level = Play.Level<Level16> (16, l => {
			l.levelIsTimeBase = true;
			l.levelTime = 30;
			l.solarPanelPrefab = Play.Panel ();
			l.solarPanelRefTransform = Play.Slots (slots, 3, 4);
			l.solarPanelSpawnPoint = Play.Make ("Spawn", 0, -4).transform;
			l.placeSound = Scenes.Sound ("Place");
		});
		// The first drag ends at (6, -1), away from every slot. The finger then moves to slot 0
		// and a new touch starts right after.
		Play.Drag (new Vector3 (6, -1, 0), level.OnSolarTouch);
		Play.Finger (slots [0].position);
		level.OnSolarTouch ();
		Engine.Run (0.6f);
		// After 0.6 s one panel sits on slot 0 and no other panel exists. Lifting the finger then
		// hides slot 0 within a step.
		Assert.True (Play.FindAll ("Panel(Clone)") [0].transform.position == slots [0].position);
		Assert.Single (Play.FindAll ("Panel(Clone)"));
		Play.Finger (null);
		Engine.Step ();
		Assert.False (slots [0].gameObject.activeSelf);

		Play.Drag (slots [1].position, level.OnSolarTouch);
		Assert.Empty (Play.results);
		Play.Drag (slots [2].position, level.OnSolarTouch);
		Engine.Step ();
		// Filling the last slot ends the level within a step, and all three panels are still
		// present.
		Assert.Equal (new int[] { 16, 1, 375 }, Play.results [0]);
		Assert.Equal (3, Play.FindAll ("Panel(Clone)").Count);
	}

	[Fact]
	public void Level17HousesCountAtFullScaleClearOfTreesAndEachTreeCutCosts500 ()
	{
		Level17 level = Play.Level<Level17> (17, l => {
			l.levelIsTimeBase = true;
			l.levelTime = 60;
			tk2dUIItem[] small = new tk2dUIItem[3];
			l.childHouses = new Transform[3];
			l.initHousePos = new Transform[3];
			for (int i = 0; i < 3; i++) {
				small [i] = Play.Add<tk2dUIItem> ("SmallHouse" + i, -6 + 6 * i, -4);
				small [i].transform.localScale = Vector3.one * 0.3f;
				l.childHouses [i] = Box ("House", -6 + 6 * i, -4, false, small [i].transform).transform;
				l.childHouses [i].gameObject.AddComponent<House> ();
				l.initHousePos [i] = Play.Make ("Init" + i, -6 + 6 * i, -4).transform;
			}
			l.smallHouse1 = small [0];
			l.smallHouse2 = small [1];
			l.smallHouse3 = small [2];
			GameObject tree = Box ("Tree", 0, 2, true);
			tree.AddComponent<tk2dUIItem> ();
			Scenes.Add<SpriteRenderer> ("Leaves", tree.transform);
			l.trees = new tk2dUIItem[] { tree.GetComponent<tk2dUIItem> () };
			l.houseSound = Scenes.Sound ("HouseSound");
			l.treeCutSound = Scenes.Sound ("Cut");
		});
		tk2dUIItem[] houses = { level.smallHouse1, level.smallHouse2, level.smallHouse3 };
		// A house moved onto the tree's spot at (0.5, 2) goes back to its small 0.3 scale and its
		// start point when released.
		houses [0].Press ();
		houses [0].transform.position = new Vector3 (0.5f, 2, 0);
		Engine.Step ();
		houses [0].Release ();
		Assert.True (houses [0].transform.localScale == Vector3.one * 0.3f);
		Assert.True (houses [0].transform.position == new Vector3 (-6, -4, 0));

		tk2dUIItem tree = level.trees [0];
		// Pressing the tree hides its leaves at once and destroys it within 0.3 s. The middle
		// child house stays at (0, -4).
		tree.Press ();
		Assert.False (tree.gameObject.GetComponentInChildren<SpriteRenderer> ().enabled);
		Engine.Run (0.3f);
		Assert.True (tree == null);
		Assert.True (level.childHouses [1].position == new Vector3 (0, -4, 0));

		// Each house is moved to y = 0 and released, and the level reports only after the third.
		for (int i = 0; i < 3; i++) {
			Assert.Empty (Play.results);
			houses [i].Press ();
			houses [i].transform.position = new Vector3 (-6 + 6 * i, 0, 0);
			Engine.Step ();
			houses [i].Release ();
		}
		Assert.Equal (new int[] { 17, 2, 502 }, Play.results [0]);
	}

	[Fact]
	public void Level18SeedsPlantedOnEmptyPlacesGrowIntoTreesWhenWatered ()
	{
		Sprite seeded = new Sprite ("seeded"), tree = new Sprite ("tree");
		Level18 level = Play.Level<Level18> (18, l => {
			l.levelIsTimeBase = true;
			l.levelTime = 8;
			l.seedPlaces = new List<GameObject> ();
			l.isSeedPlaced = new List<bool> ();
			l.waterFilled = new List<float> ();
			l.isTreePlaced = new List<bool> ();
			for (int i = 0; i < 3; i++) {
				l.seedPlaces.Add (Play.Add<SpriteRenderer> ("Place" + i, -4 + 4 * i, 0).gameObject);
				l.isSeedPlaced.Add (false);
				l.waterFilled.Add (0);
				l.isTreePlaced.Add (false);
			}
			l.seed = Scenes.Make ("Seed");
			l.seed.SetActive (false);
			l.seedPlaceSprite = seeded;
			l.treeSprite = tree;
			l.waterKit = Scenes.Make ("WaterKit").transform;
			Scenes.Make ("Tip", l.waterKit);
			l.waterKit.gameObject.SetActive (false);
			l.plantGrowSound = Scenes.Sound ("Grow");
		});
		// Seeds are released at (-4, 0.5), next to place 0, at (0, 3), next to no place, and at
		// (0.3, 0), next to place 1. Place 2 at (4, 0) gets no seed.
		foreach (Vector3 at in new Vector3[] { new Vector3 (-4, 0.5f, 0), new Vector3 (0, 3, 0), new Vector3 (0.3f, 0, 0) }) {
			Play.Finger (at);
			level.OnSeeds ();
			Engine.Step ();
			level.OnSeedRelease ();
		}
		Assert.Same (seeded, level.seedPlaces [0].GetComponent<SpriteRenderer> ().sprite);
		Assert.Null (level.seedPlaces [2].GetComponent<SpriteRenderer> ().sprite);

		level.OnWaterKit ();
		// With the water kit held, the finger rests 0.5 s over each place. Afterwards place 1
		// shows the tree sprite, place 0 sits 0.25 higher at y = 0.75, and unseeded place 2 still
		// has no sprite.
		foreach (GameObject place in level.seedPlaces) {
			Play.Finger (place.transform.position);
			Engine.Run (0.5f);
		}
		level.OnWaterKitRelease ();
		Assert.Same (tree, level.seedPlaces [1].GetComponent<SpriteRenderer> ().sprite);
		Assert.True (level.seedPlaces [0].transform.position == new Vector3 (-4, 0.75f, 0));
		Assert.Null (level.seedPlaces [2].GetComponent<SpriteRenderer> ().sprite);

		// The 8 s limit then ends the level with {18, 0, 83}.
		Engine.Run (8);
		Assert.Equal (new int[] { 18, 0, 83 }, Play.results [0]);
	}

	[Fact]
	public void Level19DucksFallingOntoObstaclesDieAndDeathsLowerTheScore ()
	{
		Sprite dead = new Sprite ("dead");
		Level19 level = Play.Level<Level19> (19, l => {
			l.levelIsTimeBase = true;
			l.levelTime = 6;
			l.startLeftPosition = Play.Make ("Left", -8.5f, 4).transform;
			l.startRigthPosition = Play.Make ("Right", 8.5f, 4).transform;
			GameObject duck = Box ("Duck", 0, 0, false);
			duck.AddComponent<SpriteRenderer> ();
			duck.AddComponent<Duck> ().duckSound = Scenes.Sound ("Quack", duck.transform);
			duck.GetComponent<Duck> ().deadDuck = dead;
			duck.SetActive (false);
			l.duckClone = duck;
			l.duksAdded = new List<Duck> ();
			GameObject rock = Box ("Rock", 0, 0, true);
			rock.tag = "Obs";
			rock.SetActive (false);
			l.obstacles = new List<GameObject> { rock };
			GameObject ground = Box ("Ground", 0, -2, true);
			ground.tag = "Obs";
			// A 20-wide trigger tagged Obs at y = -2 lies in the path of falling ducks. The rock
			// template stays inactive.
			ground.GetComponent<BoxCollider> ().size = new Vector3 (20, 0.5f, 1);
		});
		Duck first = level.duksAdded [0];
		// Ducks start at y = 4, so a y below 3 after 1 s shows the first one falling. Once its
		// sprite is the dead one, it stops moving, its collider is off and its sound holds
		// clips[1].
		Engine.Run (1);
		Assert.True (first.transform.position.y < 3);
		Play.Until (() => first.GetComponent<SpriteRenderer> ().sprite == dead);
		float y = first.transform.position.y;
		Engine.Step ();
		Assert.Equal (y, first.transform.position.y);
		Assert.False (first.GetComponent<BoxCollider> ().enabled);
		Assert.True (first.duckSound.GetComponent<AudioSource> ().clip == first.duckSound.clips [1]);

		Play.Until (() => Play.results.Count > 0);
		int deaths = Play.FindAll ("Duck(Clone)").FindAll (d => d.GetComponent<SpriteRenderer> ().sprite == dead).Count;
		Assert.Equal (deaths, Level19.duckDies);
		// Stars are 3 for at most one death and otherwise 4 minus the deaths, and the score drops
		// 200 per death: two deaths give {19, 2, 600}.
		Assert.Equal (new int[] { 19, deaths <= 1 ? 3 : 4 - deaths, 1000 - 200 * deaths }, Play.results [0]);
	}

	/// <summary>
	/// Three postmen start at x = -10 on rows y = 4, 0 and -4, each with a Body button. Each has a
	/// home at x = 10 on the same row, named by his pos. The computer button is at (0, -6).
	/// </summary>
	Level20 Level20 ()
	{
		return Play.Level<Level20> (20, l => {
			l.levelIsTimeBase = true;
			l.levelTime = 60;
			l.homeRefTransform = Scenes.Make ("Homes").transform;
			l.postMans = new PostMan[3];
			for (int i = 0; i < 3; i++) {
				PostMan man = Play.Add<PostMan> ("PostMan" + i, -10, 4 - 4 * i);
				man.home = Play.Make ("" + (i + 1), 10, 4 - 4 * i, l.homeRefTransform).transform;
				man.pos = i + 1;
				man.postManUiItem = Play.Add<tk2dUIItem> ("Body", -10, 4 - 4 * i, man.transform);
				l.postMans [i] = man;
			}
			l.computerUiItem = Play.Add<tk2dUIItem> ("Computer", 0, -6);
			l.envelopePrefab = Play.Prefab<SpriteRenderer> ("Envelope");
			l.stopSound = Scenes.Sound ("Stop");
			l.sentSound = Scenes.Sound ("Sent");
		});
	}

	[Fact]
	public void Level20StoppedPostmenGetAnEmailInsteadAndTheLastDeliveryOrAnAnimationEndEndsIt ()
	{
		Level20 level = Level20 ();
		// For postmen 0 and 1, pressing the body stops the postman and pressing the computer
		// spawns an envelope. After 0.7 s the envelope is gone and the postman has not moved.
		for (int i = 0; i < 2; i++) {
			level.postMans [i].postManUiItem.Press ();
			Vector3 stopped = level.postMans [i].transform.position;
			level.computerUiItem.Press ();
			Transform envelope = Play.FindAll ("Envelope(Clone)") [0].transform;
			Engine.Run (0.7f);
			Assert.True (envelope == null);
			Assert.True (level.postMans [i].transform.position == stopped);
		}
		Assert.Empty (Play.results);
		// Only postman 2 walks on and reaches (10, -4), and the result {20, 0, 200} comes after
		// that delivery.
		Play.Until (() => Play.results.Count > 0);
		Assert.True (level.postMans [2].isDelivered && !level.postMans [0].isDelivered);
		Assert.True (level.postMans [2].transform.position == new Vector3 (10, -4, 0));
		Assert.Equal (new int[] { 20, 0, 200 }, Play.results [0]);

		Play.Fresh ();
		level = Level20 ();
		level.postMans [0].postManUiItem.Press ();
		level.computerUiItem.Press ();
		// An ItemData's AnimationOver ends the level at once with {20, 0, 100}. Postman 2
		// delivering afterwards adds no second result.
		Play.Add<ItemData> ("Animation", 0, 0).AnimationOver ();
		Assert.Equal (new int[] { 20, 0, 100 }, Play.results [0]);
		Play.Until (() => level.postMans [2].isDelivered);
		Engine.Step ();
		Assert.Single (Play.results);
	}

	[Fact]
	public void Level21TappedGreenBagsScoreOnShuffledPointsAndOtherBagsCost100 ()
	{
		Play.Level<Level21> (21, l => {
			l.levelIsTimeBase = true;
			l.levelTime = 60;
			l.generationPoints = new Transform[5];
			for (int i = 0; i < 5; i++) {
				l.generationPoints [i] = Play.Make ("Point" + i, -8 + 4 * i, 0).transform;
			}
			l.simpleBagPrefabs = new GameObject[] { Play.Prefab<tk2dUIItem> ("Plain") };
			l.greenBagPrefab = new GameObject[] { Play.Prefab<tk2dUIItem> ("Green") };
			l.rightSignPrefab = Engine.Prefab (Scenes.Make ("Right"));
			l.wrongSignPrefab = Engine.Prefab (Scenes.Make ("Wrong"));
			l.sound = Scenes.Sound ("Bag");
		});
		HashSet<GameObject> tapped = new HashSet<GameObject> ();
		HashSet<float> spots = new HashSet<float> ();
		int greens = 0;
		bool wrong = false;
		// Runs until the level reports or 60 s pass. Each new green bag is pressed once and its x
		// is noted, and one plain bag is pressed once, which shows one Wrong sign.
		while (Play.results.Count == 0 && Time.time < 60) {
			foreach (GameObject bag in Play.FindAll ("Green(Clone)")) {
				if (tapped.Add (bag)) {
					greens++;
					spots.Add (bag.transform.position.x);
					bag.GetComponent<tk2dUIItem> ().Press ();
				}
			}
			if (!wrong && Play.FindAll ("Plain(Clone)").Count > 0) {
				wrong = true;
				Play.FindAll ("Plain(Clone)") [0].GetComponent<tk2dUIItem> ().Press ();
				Assert.Single (Play.FindAll ("Wrong(Clone)"));
			}
			Engine.Step ();
		}
		Assert.InRange (greens, 10, 15);
		// More than three distinct x values among the five points show the bags appear at varied
		// points.
		Assert.True (spots.Count > 3);
		// The division is integer division: 12 greens give 1000 / 12 = 83, 83 * 12 = 996, and one
		// wrong bag brings that to 896.
		Assert.Equal (new int[] { 21, 3, greens * (1000 / greens) - 100 }, Play.results [0]);
	}

	[Fact]
	public void Level22AnItemEnteringWhileItsButtonIsHeldIsCollectedAndAnObstacleEndsTheLevel ()
	{
		List<GameObject> items = new List<GameObject> ();
		Level22 level = Play.Level<Level22> (22, l => {
			// The callback stores level and clears items itself, so after the retry below both
			// refer to the objects built by the latest run.
			level = l;
			items.Clear ();
			l.totalNepkin = 2;
			l.totalMug = 1;
			l.nepkin = Play.Add<tk2dUIItem> ("NapkinButton", -4, -4);
			l.mug = Play.Add<tk2dUIItem> ("MugButton", 4, -4);
			l.neps = new Transform[] { Scenes.Make ("NapkinIcon").transform };
			l.glasses = new Transform[] { Scenes.Make ("MugIcon").transform };
			Box ("Zone", 0, 0, true);
			foreach (string tag in new string[] { "PN", "PN", "PG", "Obstacle" }) {
				GameObject item = Box (tag, -6, 0, false);
				item.tag = tag;
				item.AddComponent<ItemData> ().sendTriggerMessage = true;
				items.Add (item);
			}
		});
		// The level is played for 1 s, then paused, retried and continued, so the checks below run
		// on the reloaded scene.
		Engine.Run (1);
		InGameUIManager.Instance.OnPause ();
		InGameUIManager.Instance.OnRetry ();
		Engine.Step ();
		InGameUIManager.Instance.OnClickToCont ();
		tk2dUIItem[] buttons = { level.nepkin, level.nepkin, level.mug };
		// Items 0 and 2 enter the zone while their buttons are held and are destroyed. Item 1
		// enters with no button pressed and stays. Release is called for each item.
		for (int i = 0; i < 3; i++) {
			if (i != 1) {
				buttons [i].Press ();
			}
			items [i].transform.position = Vector3.zero;
			Engine.Step ();
			buttons [i].Release ();
			Assert.Equal (i == 1, items [i] != null);
		}
		// The obstacle ends the level between 0.4 s and 0.6 s later, with exactly one result.
		// Collecting 2 of 3 items gives 2000 / 3 = 666.
		items [3].transform.position = Vector3.zero;
		Engine.Run (0.4f);
		Assert.Empty (Play.results);
		Engine.Run (0.2f);
		Assert.Equal (new int[] { 22, 2, 666 }, Assert.Single (Play.results));
	}

	[Fact]
	public void Level23ACupDraggedOntoTheWaitingPersonCountsAndANewCupSurvivesAnEarlierOnesReturn ()
	{
		Level23 level = Play.Level<Level23> (23, l => {
			GameObject man = Play.Prefab<Animator> ("Man");
			Man m = man.AddComponent<Man> ();
			m.simpleCup = Scenes.Make ("SimpleCup", man.transform);
			m.reusableCup = Scenes.Make ("ReusableCup", man.transform);
			m.simpleCup.SetActive (false);
			m.reusableCup.SetActive (false);
			Engine.Prefab (man);
			l.mans = new GameObject[] { man };
			l.startPoint = Play.Make ("Start", -10, 0).transform;
			l.stopPoint = Play.Make ("Stop", 0, 0).transform;
			l.endPoint = Play.Make ("End", 10, 0).transform;
			l.smallCupClone = Play.Prefab<SpriteRenderer> ("Cup");
			l.mugSpwanPoint = Play.Make ("CupPile", 0, -4).transform;
			l.thanksSound = Scenes.Sound ("Thanks");
		});
		// levelIsTimeBase is left unset, and the timer's parent object is inactive.
		Assert.False (InGameUIManager.Instance.timerText.transform.parent.gameObject.activeSelf);
		int handed = 0;
		while (Play.results.Count == 0 && Time.time < 120) {
			Man waiting = null;
			foreach (GameObject man in Play.FindAll ("Man(Clone)")) {
				if (man.GetComponent<Man> ().simpleCup.activeSelf) {
					waiting = man.GetComponent<Man> ();
				}
			}
			// The first waiting man has his Animator off. A drag to (6, -4) misses him, then a new
			// cup held over him for 0.6 s leaves one Cup clone. On release his simple cup is
			// swapped for the reusable one, and one more drag onto him follows.
			if (waiting != null && handed == 0) {
				Assert.False (waiting.GetComponent<Animator> ().enabled);
				Play.Drag (new Vector3 (6, -4, 0), level.OnMugDown);
				Play.Finger (waiting.transform.position);
				level.OnMugDown ();
				Engine.Run (0.6f);
				Assert.Single (Play.FindAll ("Cup(Clone)"));
				Play.Finger (null);
				Engine.Step ();
				handed++;
				Assert.True (waiting.reusableCup.activeSelf && !waiting.simpleCup.activeSelf);
				Play.Drag (waiting.transform.position, level.OnMugDown);
			} else if (waiting != null && handed < 7) {
				Play.Drag (waiting.transform.position, level.OnMugDown);
				handed++;
			}
			Engine.Step ();
		}
		Assert.Equal (new int[] { 23, 3, 700 }, Play.results [0]);
	}
}
