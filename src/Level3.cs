/*
 * Runs a level where balloons rise from below the screen and each tap pops one, spinning a
 * windmill blade faster and filling a power meter from the blade speed. GenerateBallons spawns one
 * balloon per pass and restarts itself by name until totalBalloonToFly is reached or the timer
 * runs out, then ends the level. A full meter, the timer or the spawn limit all lead to
 * OnLevelOver, which stops the spawner and reports a score from the meter level.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class Level3 : BaseLevel
{
	public GameObject balloonPrefab;
	public GameObject balloonPopPrefab;
	public Rotator blade;
	public PowerMeter powerMeter;
	public Sound ballonPopSound;

	public tk2dCameraAnchor topPosition;
	public tk2dCameraAnchor bottomPosisiton;
	public tk2dCameraAnchor leftPosisiton;
	public tk2dCameraAnchor rightPosisiton;

	public Sound windMillSound;
	bool isWindMillStarted;

	int noOfBaloons;
	int generatedBalloon;
	int energyFactor;
	public int totalBalloonToFly = 50;
	public int popBalloonFillEnergyThreshold = 12;
	public float bladeSpeedIncreaseThreshold = 0.2f;
	float balloonGenerationThreshold = 1f;


	public override void Start ()
	{
		balloonGenerationThreshold = UnityEngine.Random.Range(1, 2);
		energyFactor = 1 / popBalloonFillEnergyThreshold;
		// Anchors the four reference points to the main camera's edges so GetRandomPosition can
		// place balloons across the visible width.
		InitAllReferencePoints();
	}

	public override void OnEnable ()
	{
		base.OnEnable ();
	}

	public override void OnDisable ()
	{
		base.OnDisable ();
	}

	public override void Update ()
	{
		base.Update ();
		if (isGameRunning)
		{
			if (powerMeter.isPowerFull)
			{
				StopGame();
				OnLevelOver();
			}
		}
	}

	public override void OnStartGame ()
	{
		base.OnStartGame ();
		StartGame();
		noOfBaloons = 0;
	}

	public override void StartGame ()
	{
		base.StartGame ();
		StartCoroutine("GenerateBallons");
	}
	public override void OnTimerOver ()
	{
		base.OnTimerOver ();
		OnLevelOver();
	}

	void OnLevelOver ()
	{
		// The spawner is started by name, so it can be stopped by name here.
		StopCoroutine("GenerateBallons");
		// Meter level 5 gives 1000; level 3 gives 600 and two stars.
		int score = (int)Mathf.Lerp(0f, 1000f, powerMeter.energyLevel / 5f);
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
		Events.RaiseOnLevelOver(3, starCount, score);
	}

	void InitAllReferencePoints ()
	{
		topPosition.AnchorCamera = Camera.main;
		topPosition.AnchorPoint = tk2dBaseSprite.Anchor.UpperCenter;
		bottomPosisiton.AnchorCamera = Camera.main;
		bottomPosisiton.AnchorPoint = tk2dBaseSprite.Anchor.LowerCenter;
		leftPosisiton.AnchorCamera = Camera.main;
		leftPosisiton.AnchorPoint = tk2dBaseSprite.Anchor.MiddleLeft;
		rightPosisiton.AnchorCamera = Camera.main;
		rightPosisiton.AnchorPoint = tk2dBaseSprite.Anchor.MiddleRight;
	}

	Vector3 GetRandomPosition ()
	{
		// Spawns 2 units in from each side edge and 2 units below the bottom edge, so each balloon
		// starts out of view.
		float x = UnityEngine.Random.Range(leftPosisiton.transform.position.x + 2f, rightPosisiton.transform.position.x - 2f);
		float y = bottomPosisiton.transform.position.y - 2f;
		return new Vector3(x, y, 0);
	}

	IEnumerator GenerateBallons ()
	{
		generatedBalloon++;
		yield return new WaitForSeconds(balloonGenerationThreshold);
		GameObject balloon = (GameObject)Instantiate(balloonPrefab, GetRandomPosition(), Quaternion.identity);
		balloon.GetComponent<tk2dUIItem>().OnDownUIItem += OnBalloonPop;
		balloon.GetComponent<Translator>().speed = UnityEngine.Random.Range(5, 20);
		// A balloon that is never popped is removed after 10 seconds.
		Destroy(balloon, 10);
		if (generatedBalloon < totalBalloonToFly && !isTimerOver)
		{
			balloonGenerationThreshold = UnityEngine.Random.Range(1, 2);
			StartCoroutine("GenerateBallons");
		}
		else
		{
			StopGame();
			OnLevelOver();
		}
	}

	void OnBalloonPop (tk2dUIItem uiItem)
	{
		if (!isWindMillStarted)
		{
			isWindMillStarted = true;
		}
		noOfBaloons ++;
		blade.speed += bladeSpeedIncreaseThreshold;
		// The cast applies to the speed before the division, so the meter moves one level for
		// every 2 units of blade speed. That takes 10 pops at the default 0.2 increase if the
		// blade starts at zero.
		powerMeter.SetPowerLevel((int)blade.speed/2);
		GameObject obj = (GameObject)Instantiate(balloonPopPrefab, uiItem.transform.position, Quaternion.identity);
		ballonPopSound.Play();
		Destroy(obj, 0.2f);
		Destroy(uiItem.gameObject);
	}


}
