/*
 * Runs a level where pressing the napkin or the mug lets trigger hits collect matching tagged
 * objects. Start subscribes to the shared trigger event and to each item's press and release,
 * whose handlers only set the selection flags that OnItemTriggered reads. An obstacle hit makes
 * both objects pulse and ends the level half a second later; collecting every object or the timer
 * running out ends it at once.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class Level22 : BaseLevel
{

	public int totalNepkin;
	public int totalMug;
	public tk2dUIItem nepkin;
	public tk2dUIItem mug;
	public Transform[] neps;
	public Transform[] glasses;

	private int nepkinTaken;
	private int mugTaken;
	private bool isNepkinSelected;
	private bool isMugSelected;

	public override void Start ()
	{
		base.Start ();
		
		// The handler sits on a shared event, so OnDisable removes it and a disabled level stops
		// counting hits.
		Events.OnTriggerEnter += OnItemTriggered;
		
		nepkin.OnDown += OnNepkinDown;
		nepkin.OnRelease += OnNepkinRelease;
		
		mug.OnDown += OnMugDown;
		mug.OnRelease += OnMugRelease;
	}

	public override void OnDisable ()
	{
		base.OnDisable ();
		Events.OnTriggerEnter -= OnItemTriggered;
	}

	public override void Update ()
	{
		base.Update ();
	}
	
	public override void StartGame ()
	{
		base.StartGame ();
		StartCoroutine(StartBlink());
	}

	public override void OnTimerOver ()
	{
		base.OnTimerOver ();
		OnLevelOver();
	}
	
	public override void OnStartGame ()
	{
		base.OnStartGame ();
		StartGame();
	}

	void OnLevelOver ()
	{
		StopGame();
		// Integer division comes first: with 6 napkins and 4 mugs the factor is 100, so 7
		// collected scores 700 and earns three stars.
		float factor = 1000 / (totalNepkin + totalMug);
		int score = (int)Mathf.Clamp((mugTaken + nepkinTaken) * factor, 0f, 1000f);
		score = Mathf.Clamp(score, 0, 1000);
		// With 3 items in total the factor is 333 and collecting all of them gives 999, which this
		// step lifts to 1000.
		if(score > 950)
		{
			score = 1000;
		}
		int starCount;
		if(score >= 700)
		{
			starCount = 3;
		}
		else if(score >= 500)
		{
			starCount = 2;
		}
		else if(score >= 250)
		{
			starCount = 1;
		}
		else
		{
			starCount = 0;
		}
		Events.RaiseOnLevelOver(22, starCount, score);
	}

	void OnItemTriggered (GameObject go)
	{
		if (isGameRunning == true)
		{
			// A tagged object counts only while its own item is held down; an obstacle blames the
			// napkin if it is held and the mug otherwise.
			if (go.CompareTag("PN") && isNepkinSelected)
			{
				nepkinTaken ++;
				Destroy(go);
			}
			else if (go.CompareTag("PG") && isMugSelected)
			{
				mugTaken ++;
				Destroy(go);
			}
			else if (go.CompareTag("Obstacle"))
			{
				if (isNepkinSelected)
				{
					StartCoroutine(GameOver(go.transform, nepkin.transform));
				}
				else
				{
					StartCoroutine(GameOver(go.transform, mug.transform));
				}
			}
			if (mugTaken.Equals(totalMug) && nepkinTaken.Equals(totalNepkin))
			{
				OnLevelOver();
			}
		}
	}

	void OnNepkinDown ()
	{
		isNepkinSelected = true;
	}

	void OnNepkinRelease ()
	{
		isNepkinSelected = false;
	}

	void OnMugDown ()
	{
		isMugSelected = true;
	}

	void OnMugRelease ()
	{
		isMugSelected = false;
	}
	
	IEnumerator GameOver (Transform trans, Transform other)
	{
		StartCoroutine(Blink(trans, 0.3f));
		StartCoroutine(Blink(other, 0.3f));
		yield return new WaitForSeconds(0.5f);
		// Scoring happens after the blink, so items collected during this half second still count,
		// unless the level has already ended.
		if (isGameRunning)
		{
			OnLevelOver();
		}
	}

	IEnumerator StartBlink ()
	{
		foreach (var nep in neps)
		{
			StartCoroutine(Blink(nep, 0.25f));
		}
		yield return new WaitForSeconds(0.7f);
		foreach (var glass in glasses)
		{
			StartCoroutine(Blink(glass, 0.25f));
		}
	}

	/// <summary>
	/// Scales from 1 to 1.3 and back, each half taking about time seconds, so one blink lasts twice
	/// time.
	/// </summary>
	IEnumerator Blink (Transform trans, float time)
	{
		float i = 0f;
		float rate = 1f / time;
		while (i < 1f)
		{
			i += Time.deltaTime * rate;
			trans.localScale = Vector3.Lerp(Vector3.one, Vector3.one * 1.3f, i);
			yield return 0;
		}
		i = 0f;
		while (i < 1f)
		{
			i += Time.deltaTime * rate;
			trans.localScale = Vector3.Lerp(Vector3.one * 1.3f, Vector3.one, i);
			yield return 0;
		}
	}

}
