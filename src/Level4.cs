/*
 * Runs a level where junk food and cow dung appear at fixed spawn points and the player drags them
 * to a recycle point to raise a power meter. ThrowWaste and ThrowDung each spawn one item after a
 * delay and restart themselves while the game runs and the timer is not over. Release handlers
 * count items dropped near the recycle point and raise the meter one level per batch, and Update
 * ends the level once the meter reaches 5. A cow sound loop runs alongside, and OnLevelOver stops
 * the sounds and coroutines before reporting the score.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class Level4 : BaseLevel
{
	public GameObject cowDungPrefab;
	public GameObject[] junkFoodPrefabs;
	public Transform[] cowDungPoints;
	public Transform[] junkFoodPoints;
	public Transform recyclePoint;
	public PowerMeter powerMeter;
	public AudioSource cow;
	public AudioSource gasRelease;
	public AudioSource stoveOn;
	public AudioSource drop;
	public GameObject[] stove;
	public GameObject flow;

	float wasteEnergy;
	float dungEnergy;

	float wasteGenerateThreshold = 1.5f;
	float cowDungGenrateThreshold = 1.5f;

	public override void Start ()
	{
		base.Start ();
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
		if (isGameRunning && powerMeter.energyLevel == 5)
		{
			OnLevelOver();
		}
	}

	public override void OnStartGame ()
	{
		base.OnStartGame ();
		StartGame();
	}

	public override void StartGame ()
	{
		base.StartGame ();
		StartThrowingWaste();
		StartCoroutine("StartSoundONnOff");
	}

	public override void StopGame ()
	{
		base.StopGame ();
	}

	public override void OnTimerOver ()
	{
		base.OnTimerOver ();
		OnLevelOver();
	}

	void OnLevelOver()
	{
		StopGame();
		cow.Stop();
		stoveOn.Stop();
		drop.Stop();
		// Meter level 5 gives 1000 and three stars; level 2 gives 400 and one star.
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
		// Stops the spawners, the sound loop and any snap still in flight.
		StopAllCoroutines();
		Events.RaiseOnLevelOver(4, starCount, score);
	}

	void StartThrowingWaste ()
	{
		StartCoroutine("ThrowWaste");
		StartCoroutine("ThrowDung");
	}

	IEnumerator StartSoundONnOff ()
	{
		// Alternates 5 seconds of silence with 5 seconds of the cow sound for as long as it runs.
		while (true)
		{
			yield return new WaitForSeconds(5);
			cow.Play();
			yield return new WaitForSeconds(5);
			cow.Stop();
		}
	}

	IEnumerator ThrowWaste ()
	{
		yield return new WaitForSeconds(wasteGenerateThreshold);
		GameObject waste = (GameObject)Instantiate(junkFoodPrefabs[UnityEngine.Random.Range(0, junkFoodPrefabs.Length)], junkFoodPoints[UnityEngine.Random.Range(0, junkFoodPoints.Length)].position, Quaternion.identity);
		waste.GetComponent<tk2dUIItem>().OnReleaseUIItem += OnReleaseWaste;
		if(!isTimerOver && isGameRunning)
			StartCoroutine("ThrowWaste");
	}

	IEnumerator ThrowDung ()
	{
		yield return new WaitForSeconds(cowDungGenrateThreshold);
		GameObject dung = (GameObject)Instantiate(cowDungPrefab, cowDungPoints[UnityEngine.Random.Range(0, cowDungPoints.Length)].position, Quaternion.identity);
		dung.GetComponent<tk2dUIItem>().OnReleaseUIItem += OnReleaseDung;
		if(!isTimerOver && isGameRunning)
			StartCoroutine("ThrowDung");
	}

	IEnumerator SnapToPostion (Transform source, Vector3 targetPos, float time, bool isAlphaZero = false)
	{
		float i = 0f;
		float rate = 1f / time;
		SpriteRenderer sprite = null;
		if (isAlphaZero)
		{
			sprite = source.GetComponent<SpriteRenderer>();
		}

		drop.Play();
		while (i < 1f)
		{
			i += Time.deltaTime * rate;
			// The item may be destroyed before the snap ends, so the loop stops and the final
			// Destroy is skipped once it is gone.
			if(source != null)
				source.position =  Vector3.Lerp(source.position, targetPos, i);
			else
				break;
			if (sprite != null)
			{
				Color newColor = sprite.color;
				newColor.a = Mathf.Lerp(newColor.a, 0f, i);
				sprite.color = newColor;
			}
			yield return 0;
		}
		if(source != null)
			Destroy(source.gameObject);
	}

	void OnReleaseWaste (tk2dUIItem uiItem)
	{
		// Within 2 units of the recycle point the item counts; its release handler is removed so
		// it cannot count again, and every fourth piece of junk adds one meter level.
		if (Vector3.Distance(uiItem.transform.position, recyclePoint.position) <= 2f)
		{
			wasteEnergy ++;
			uiItem.OnReleaseUIItem -= OnReleaseWaste;
			if (wasteEnergy == 4)
			{
				wasteEnergy = 0;
				int power = powerMeter.energyLevel + 1;
				powerMeter.SetPowerLevel(power);
			}
			StartCoroutine(SnapToPostion(uiItem.transform, recyclePoint.position, 0.5f, true));
			// stove[0] is hidden on the first recycle, so the stove swap and gas sound happen only
			// once.
			if (stove[0].activeSelf)
			{
				stove[0].SetActive(false);
				stove[1].SetActive(true);
				flow.SetActive(true);
				gasRelease.Play();
			}
		}
	}

	void OnReleaseDung (tk2dUIItem uiItem)
	{
		if (Vector3.Distance(uiItem.transform.position, recyclePoint.position) <= 2f)
		{
			// Dung fills the meter faster than junk: every third piece adds one level.
			dungEnergy ++;
			uiItem.OnReleaseUIItem -= OnReleaseDung;
			if (dungEnergy == 3)
			{
				dungEnergy = 0;
				int power = powerMeter.energyLevel + 1;
				powerMeter.SetPowerLevel(power);
			}
			StartCoroutine(SnapToPostion(uiItem.transform, recyclePoint.position, 0.5f, true));
			if (stove[0].activeSelf)
			{
				stove[0].SetActive(false);
				stove[1].SetActive(true);
				flow.SetActive(true);
				gasRelease.Play();
			}
		}
	}
}
