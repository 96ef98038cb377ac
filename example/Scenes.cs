using UnityEngine;

/// <summary>
/// Builds the objects that a level's scene holds on the engine: the camera, the DataManager kept
/// across loads, the in-game UI and the level itself. Call these from Engine.sceneBuilder.
/// </summary>
public static class Scenes
{
	public static GameObject Make (string name, Transform parent = null)
	{
		GameObject go = new GameObject (name);
		go.transform.parent = parent;
		return go;
	}

	public static T Add<T> (string name, Transform parent = null) where T : Component, new()
	{
		return Make (name, parent).AddComponent<T> ();
	}

	// A Sound whose clip 0 is the right sound and clip 1 the wrong one.
	public static Sound Sound (string name, Transform parent = null)
	{
		Sound sound = Add<AudioSource> (name, parent).gameObject.AddComponent<Sound> ();
		sound.clips = new AudioClip[] { new AudioClip ("right"), new AudioClip ("wrong") };
		return sound;
	}

	// The camera, the DataManager with its rate-us prompt when none is kept yet, and the UI.
	public static InGameUIManager Common (string title, string hint, string linkQuery)
	{
		Camera cam = Add<Camera> ("Main Camera");
		cam.tag = "MainCamera";
		cam.transform.position = new Vector3 (0, 0, -10);
		cam.gameObject.AddComponent<AudioListener> ();
		if (DataManager.Instance == null)
		{
			DataManager data = Add<DataManager> ("DataManager");
			data.rateUsView = Add<RateUsView> ("RateUsView", data.transform);
			data.rateUsView.gameObject.SetActive (false);
		}

		InGameUIManager ui = Add<InGameUIManager> ("InGameUI");
		ui.title = title;
		ui.hint = hint;
		ui.linkQuery = linkQuery;
		ui.slogans = new string[] { "Every drop counts.", "Switch off, save power.", "Waste less, live more." };
		ui.analytics = new string[] { "A dripping tap wastes 15 litres a day.", "Lights left on waste a tenth of a home's power." };
		ui.sloganView = View ("SloganView", ui.transform, "Slogan1", "SlogansHeading", "ClickHereToConti");
		ui.hintView = View ("HintView", ui.transform, "Sliced Sprite/Hint");
		ui.infoView = View ("InfoView", ui.transform, "Analytics", "PauseView/Next_button", "Score");
		ui.pauseView = View ("PauseView", ui.transform);
		ui.finalView = View ("FinalView", ui.transform, "Message");
		ui.score = ui.infoView.transform.Find ("Score").GetComponent<tk2dTextMesh> ();
		ui.timerText = Add<tk2dTextMesh> ("Timer", Make ("TimerBox", ui.transform).transform);
		ui.starsComp = new SpriteRenderer[3];
		ui.stars = new Sprite[3];
		for (int i = 0; i < 3; i++)
		{
			ui.starsComp [i] = Sound ("Star" + (i + 1), ui.infoView.transform).gameObject.AddComponent<SpriteRenderer> ();
			ui.stars [i] = new Sprite ("star" + (i + 1));
		}
		ui.hintView.gameObject.SetActive (false);
		ui.infoView.gameObject.SetActive (false);
		ui.pauseView.gameObject.SetActive (false);
		ui.finalView.gameObject.SetActive (false);
		return ui;
	}

	// The stars that the result panel shows.
	public static int StarsShown (InGameUIManager ui)
	{
		int shown = 0;
		for (int i = 0; i < ui.starsComp.Length; i++)
		{
			shown += ui.starsComp [i].sprite == ui.stars [i] ? 1 : 0;
		}
		return shown;
	}

	// A view with a text at each path under it.
	static BaseView View (string name, Transform parent, params string[] texts)
	{
		BaseView view = Add<BaseView> (name, parent);
		foreach (string path in texts)
		{
			Transform t = view.transform;
			foreach (string part in path.Split ('/'))
			{
				t = t.Find (part) != null ? t.Find (part) : Make (part, t).transform;
			}
			t.gameObject.AddComponent<tk2dTextMesh> ();
		}
		return view;
	}

	// Level 15: six appliances, each with an "off" sprite; the bulb's is shown, the others hidden.
	public static Level15 Level15 ()
	{
		Common ("Switch Off", "Switch off what nobody uses, and switch the bulb on.", "save electricity at home");
		Level15 level = Add<Level15> ("Level15");
		level.levelIsTimeBase = true;
		level.levelTime = 30;
		level.acOffSprite = Make ("AcOff", level.transform);
		level.bulbOffSprite = Make ("BulbOff", level.transform);
		level.dvdOffSprite = Make ("DvdOff", level.transform);
		level.monitorOffSprite = Make ("MonitorOff", level.transform);
		level.musicSysOffSprite = Make ("MusicOff", level.transform);
		level.tvOffSprite = Make ("TvOff", level.transform);
		foreach (GameObject off in new GameObject[] { level.acOffSprite, level.dvdOffSprite, level.monitorOffSprite, level.musicSysOffSprite, level.tvOffSprite })
		{
			off.SetActive (false);
		}
		level.switchSound = Sound ("SwitchSound", level.transform);
		return level;
	}
}
