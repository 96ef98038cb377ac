// The host's part of the engine, and no more: builds the Level 15 scene, loads it, presses
// Continue, switches the appliances named on the command line (all six when none is given),
// steps frames until the result panel has counted up, and prints what the player sees.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Program
{
	static readonly Dictionary<string, string> switches = new Dictionary<string, string> {
		{ "ac", "OnAC" }, { "bulb", "OnBulb" }, { "dvd", "OnDvd" },
		{ "monitor", "OnMonitor" }, { "music", "OnMusic" }, { "tv", "OnTv" }
	};

	public static int Main (string[] args)
	{
		Level15 level = null;
		Engine.sceneBuilder = n => level = Scenes.Level15 ();
		Application.LoadLevel (15);
		Engine.Step ();
		Console.WriteLine ("Saved progress: open levels " + OpenLevels () + "; level 15 best " + DataManager.Instance.GetLevelStars (15) + " stars, score " + DataManager.Instance.GetLevelScore (15));

		InGameUIManager ui = InGameUIManager.Instance;
		Console.WriteLine (ui.sloganView.transform.Find ("SlogansHeading").GetComponent<tk2dTextMesh> ().text.Replace ("\n", ": "));
		ui.OnClickToCont ();
		foreach (string word in args.Length > 0 ? args : new string[] { "ac", "bulb", "dvd", "monitor", "music", "tv" })
		{
			if (!switches.ContainsKey (word))
			{
				Console.WriteLine ("Unknown appliance '" + word + "'; use ac, bulb, dvd, monitor, music or tv.");
				return 1;
			}
			Engine.Step ();
			level.gameObject.SendMessage (switches [word]);
			Console.WriteLine ("Switched " + word);
		}
		while (!ui.infoView.gameObject.activeSelf)
		{
			Engine.Step ();
		}
		Engine.Run (6);

		Console.WriteLine ("Score: " + ui.score.text);
		Console.WriteLine ("Stars shown: " + Scenes.StarsShown (ui));
		Console.WriteLine ("Rate-us prompt shown: " + (DataManager.Instance.rateUsView.gameObject.activeSelf ? "yes" : "no"));
		Console.WriteLine ("Open levels: " + OpenLevels ());
		return 0;
	}

	static string OpenLevels ()
	{
		List<string> open = new List<string> ();
		for (int i = 1; i <= 23; i++)
		{
			if (DataManager.Instance.GetLevelState (i) == 1)
			{
				open.Add (i.ToString ());
			}
		}
		return string.Join (", ", open);
	}
}
