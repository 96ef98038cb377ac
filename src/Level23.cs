/*
 * Runs a level where ten men walk in one at a time and the player drags a cup to each one while it
 * stands still. StartGeneratingMans spawns a man, StartToStopPosition walks it to the stop point,
 * and WaitForTime opens a window in which OnMugDown may spawn a cup, then sends the man on to the
 * end point and spawns the next. Update moves the held cup with the touch and calls OnMugRelease
 * when the touch ends, which counts a cup dropped near the current man. The number of cups given
 * sets the score.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class Level23 : BaseLevel
{
	
	int manCnt;
	public GameObject[] mans;
	GameObject manClone;
	bool needToGiveCup;
	public Transform startPoint;
	public Transform stopPoint;
	public Transform endPoint;
	public GameObject smallCupClone;
	public Transform mugSpwanPoint;
	GameObject currentMug;
	bool isMugHold;
	int reusableMugCnt;
	public Sound thanksSound;

	public override void Start ()
	{
		base.Start ();
		if (!levelIsTimeBase)
		{
			InGameUIManager.Instance.timerText.transform.parent.gameObject.SetActive(false);
		}
	}

	public override void Update ()
	{
		base.Update();
		if (isGameRunning)
		{
			// The cup follows the touch in x and y but keeps its own z, so its draw depth does not
			// change.
			if (currentMug != null && Utility.GetTouchState() && isMugHold)
			{
				Vector3 pos = Utility.GetTouchPositionRelativeToWorldSpace(Utility.GetTouchPosition(), null);
				currentMug.transform.position = new Vector3(pos.x, pos.y, currentMug.transform.position.z);
			}
			else if (currentMug != null && !Utility.GetTouchState() && isMugHold)
			{
				isMugHold = false;
				OnMugRelease();
			}
		}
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

	public override void StartGame ()
	{
		base.StartGame ();
		StartCoroutine("StartGeneratingMans", 0);
	}

	public void OnLevelOver ()
	{
		// Ten cups give 1000, and since Lerp clamps its fraction more than ten stay at 1000; six
		// cups give 600 and two stars.
		int score = (int)Mathf.Lerp(0f, 1000f, reusableMugCnt / 10f);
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
		Events.RaiseOnLevelOver(23, starCount, score);
	}

	void OnMugRelease ()
	{
		// manClone always holds the most recently spawned man. A hit clears needToGiveCup, so
		// OnMugDown spawns no second cup for this man.
		if (Vector3.Distance(manClone.transform.position, currentMug.transform.position) <= 1.5f)
		{
			reusableMugCnt ++;
			needToGiveCup = false;
			thanksSound.Play();
			StartCoroutine(SnapToPostion(currentMug.transform, manClone.transform.position, 0.2f, true));
			manClone.GetComponent<Man>().DisplayReusableCup();
		}
		else
		{
			StartCoroutine(SnapToPostion(currentMug.transform, mugSpwanPoint.position, 0.5f, true));
		}
	}

	IEnumerator StartGeneratingMans (float sec)
	{
		yield return new WaitForSeconds(sec);
		manCnt ++;
		manClone = (GameObject)Instantiate(mans[UnityEngine.Random.Range(0, mans.Length)], startPoint.position, Quaternion.identity);
		manClone.GetComponent<Man>().StartStorRun(true);
		StartCoroutine(StartToStopPosition(manClone.transform, startPoint.position, stopPoint.position, 4f));
	}

	IEnumerator StartToStopPosition (Transform trans, Vector3 from, Vector3 to, float sec)
	{
		float i = 0f;
		float rate = 1f / sec;
		while (i < 1f)
		{
			i += Time.deltaTime * rate;
			trans.position = Vector3.Lerp(from, to, i);
			yield return 0;
		}
		StartCoroutine(WaitForTime(trans, UnityEngine.Random.Range(2, 3)));
	}

	IEnumerator WaitForTime (Transform trans, float sec)
	{
		// needToGiveCup is true only while the man stands at the stop point, and OnMugDown checks
		// it before spawning a cup.
		needToGiveCup = true;
		trans.GetComponent<Man>().StartStorRun(false);
		trans.GetComponent<Man>().DisplaySimpleCup();
		yield return new WaitForSeconds(sec);
		needToGiveCup = false;
		trans.GetComponent<Man>().StartStorRun(true);
		StartCoroutine(StopToEndPosition(trans, stopPoint.position, endPoint.position, 2f));
		// manCnt is raised on each spawn, so after the tenth man's wait the game ends instead of
		// spawning another.
		if (manCnt < 10)
		{
			StartCoroutine("StartGeneratingMans", UnityEngine.Random.Range(0, 1));
		}
		else if (isGameRunning)
		{
			StopGame();
			OnLevelOver();
		}
	}


	IEnumerator StopToEndPosition (Transform trans, Vector3 from, Vector3 to, float sec)
	{
		float i = 0f;
		float rate = 1f / sec;
		while (i < 1f)
		{
			i += Time.deltaTime * rate;
			trans.position = Vector3.Lerp(from, to, i);
			yield return 0;
		}
		Destroy(trans.gameObject);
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
		while (i < 1f)
		{
			i += Time.deltaTime * rate;
			// Lerping from the current position with a growing fraction makes the cup ease in,
			// reaching the target when the fraction hits 1; the alpha fades the same way.
			source.position =  Vector3.Lerp(source.position, targetPos, i);
			if (sprite != null)
			{
				Color newColor = sprite.color;
				newColor.a = Mathf.Lerp(newColor.a, 0f, i);
				sprite.color = newColor;
			}
			yield return 0;
		}
		// The cup that slid is destroyed once it arrives.
		Destroy(source.gameObject);
	}

	public void OnMugDown ()
	{
		if (isGameRunning&& needToGiveCup)
		{
			currentMug = (GameObject)Instantiate(smallCupClone, mugSpwanPoint.position, Quaternion.identity);
			isMugHold = true;
		}
	}

	public void OnMugUp ()
	{
		
	}
}
