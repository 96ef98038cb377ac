/*
 * Runs a cooking level with three bowls, three lids and three gas knobs: bowls are dragged onto
 * gas points, lids onto their bowls, and knobs are tapped to light flames. gasCnt, bowlCnt and
 * capCount each count up to 3, and Update ends the game when all three get there. cnt records
 * which stages finished in order, bowls then lids then flames, and OnLevelOver turns it and a time
 * factor into a score. Event handlers are attached in OnEnable and removed in OnDisable.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Level5 : BaseLevel
{
	public tk2dUIItem bowl1;
	public tk2dUIItem bowl1Cap;
	public tk2dUIItem bowl2;
	public tk2dUIItem bowl2Cap;
	public tk2dUIItem bowl3;
	public tk2dUIItem bowl3Cap;

	public Transform[] gasPoints;
	public tk2dUIItem[] knobs;
	public GameObject[] gasFlames;
	public Sound knobeSound;
	public Sound gasSound;
	public Sound lidSound;
	int star;
	int gasCnt;
	int bowlCnt;
	int capCount;
	bool isGasFirst;
	bool isBowlFirst;
	bool isCapFirst;
	int cnt;
	Vector3[] initialBowlPoints = new Vector3[3];
	Vector3[] initialBowlCapPoints = new Vector3[3];



	public override void Start ()
	{
		base.Start ();

		initialBowlPoints[0] = bowl1.transform.position;
		initialBowlPoints[1] = bowl2.transform.position;
		initialBowlPoints[2] = bowl3.transform.position;

		initialBowlCapPoints[0] = bowl1Cap.transform.position;
		initialBowlCapPoints[1] = bowl2Cap.transform.position;
		initialBowlCapPoints[2] = bowl3Cap.transform.position;
	}

	public override void OnEnable ()
	{
		base.OnEnable ();
		for (int i = 0; i < knobs.Length; i ++)
		{
			knobs[i].OnDownUIItem += OnKnobDown;
		}
		bowl1.OnReleaseUIItem += OnBowlRelease;
		bowl2.OnReleaseUIItem += OnBowlRelease;
		bowl3.OnReleaseUIItem += OnBowlRelease;

		bowl1Cap.OnReleaseUIItem += OnBowlCapRelease;
		bowl2Cap.OnReleaseUIItem += OnBowlCapRelease;
		bowl3Cap.OnReleaseUIItem += OnBowlCapRelease;
	}

	public override void OnDisable ()
	{
		base.OnDisable ();
		for (int i = 0; i < knobs.Length; i ++)
		{
			knobs[i].OnDownUIItem -= OnKnobDown;
		}
		bowl1.OnReleaseUIItem -= OnBowlRelease;
		bowl2.OnReleaseUIItem -= OnBowlRelease;
		bowl3.OnReleaseUIItem -= OnBowlRelease;

		bowl1Cap.OnReleaseUIItem -= OnBowlCapRelease;
		bowl2Cap.OnReleaseUIItem -= OnBowlCapRelease;
		bowl3Cap.OnReleaseUIItem -= OnBowlCapRelease;
	}

	public override void Update ()
	{
		base.Update ();
		if (isGameRunning == true && gasCnt == 3 && bowlCnt == 3 && capCount == 3)
		{
			StopGame();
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
	}

	public override void OnTimerOver ()
	{
		base.OnTimerOver ();
		OnLevelOver();
	}

	void OnLevelOver ()
	{

		// With levelTime 60 and gameTime 40 the factor is (60 - 30) / 60 = 0.5; any gameTime of 10
		// or less clamps it to 1.
		float factor = Mathf.Clamp(((levelTime - (gameTime - 10)) / levelTime), 0f, 1f);
		// Each stage done in order is worth 334, so all three give 1002, clamped to 1000; with the
		// 0.5 factor above that becomes 500 and two stars.
		int score = Mathf.Clamp(334 * cnt, 0, 1000);
		score = (int)(score * factor);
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
		Events.RaiseOnLevelOver(5, starCount, score);
	}



	/// <summary>
	/// Eases toward the target because each frame lerps from the current position; the object stays
	/// in place afterwards.
	/// </summary>
	IEnumerator SnapToPostion (Transform source, Vector3 targetPos, float time)
	{
		float i = 0f;
		float rate = 1f / time;
		while (i < 1f)
		{
			i += Time.deltaTime * rate;
			source.position =  Vector3.Lerp(source.position, targetPos, i);
			yield return 0;
		}
	}

	void OnKnobDown (tk2dUIItem uiItem)
	{

		for (int i = 0; i < knobs.Length; i ++)
		{
			// Knob i lights gas flame i; a flame already burning is skipped, so each knob counts
			// once.
			if (uiItem == knobs[i] && uiItem != null && !gasFlames[i].activeSelf)
			{
				gasFlames[i].SetActive(true);
				knobeSound.Play();
				gasSound.Play();
				gasCnt ++;
				// cnt rises here only if bowls and lids were both finished first; lighting the
				// last flame earlier leaves cnt lower for good, since no knob can raise gasCnt
				// again.
				if(gasCnt == 3 && cnt == 2)
				{
					cnt ++;
				}
			}
		}
	}

	void OnBowlRelease (tk2dUIItem uiItem)
	{
		if (uiItem == bowl1)
		{
			for (int i = 0; i < 3; i ++)
			{
				// A release near any gas point counts, but each bowl always snaps to its own
				// point. A placed bowl no longer answers releases, so it counts once.
				if (Vector3.Distance(uiItem.transform.position, gasPoints[i].position) <= 3f)
				{
					StartCoroutine(SnapToPostion(bowl1.transform, gasPoints[0].position, 0.5f));
					uiItem.OnReleaseUIItem -= OnBowlRelease;
					bowlCnt ++;
					// cnt starts at 0 and only this stage raises it from 0, so placing the third
					// bowl always moves cnt to 1.
					if(bowlCnt == 3 && cnt == 0)
					{
						cnt ++;
					}
					return;
				}
			}
		}
		else if (uiItem == bowl2)
		{
			for (int i = 0; i < 3; i ++)
			{
				if (Vector3.Distance(uiItem.transform.position, gasPoints[i].position) <= 3f)
				{
					StartCoroutine(SnapToPostion(bowl2.transform, gasPoints[1].position, 0.5f));
					uiItem.OnReleaseUIItem -= OnBowlRelease;
					bowlCnt ++;
					if(bowlCnt == 3 && cnt == 0)
					{
						cnt ++;
					}
					return;
				}
			}
		}
		else if (uiItem == bowl3)
		{
			for (int i = 0; i < 3; i ++)
			{
				if (Vector3.Distance(uiItem.transform.position, gasPoints[i].position) <= 3f)
				{
					StartCoroutine(SnapToPostion(bowl3.transform, gasPoints[2].position, 0.5f));
					uiItem.OnReleaseUIItem -= OnBowlRelease;
					bowlCnt ++;
					if(bowlCnt == 3 && cnt == 0)
					{
						cnt ++;
					}
					return;
				}
			}
		}
	}

	void OnBowlCapRelease (tk2dUIItem uiItem)
	{
		if (uiItem == bowl1Cap)
		{
			// A lid counts only when dropped within 3 units of its own bowl, and then snaps to
			// that bowl's current position.
			if (Vector3.Distance(uiItem.transform.position, bowl1.transform.position) <= 3f)
			{
				StartCoroutine(SnapToPostion(bowl1Cap.transform, bowl1.transform.position, 0.5f));
				uiItem.OnReleaseUIItem -= OnBowlCapRelease;
				lidSound.Play();
				capCount ++;
				// The lid stage counts only if all bowls were placed before the third lid.
				if(capCount == 3 && cnt == 1)
				{
					cnt ++;
				}
			}
		}
		else if (uiItem == bowl2Cap)
		{
			if (Vector3.Distance(uiItem.transform.position, bowl2.transform.position) <= 3f)
			{
				StartCoroutine(SnapToPostion(bowl2Cap.transform, bowl2.transform.position, 0.5f));
				uiItem.OnReleaseUIItem -= OnBowlCapRelease;
				lidSound.Play();
				capCount ++;
				if(capCount == 3 && cnt == 1)
				{
					cnt ++;
				}
			}
		}
		else if (uiItem == bowl3Cap)
		{
			if (Vector3.Distance(uiItem.transform.position, bowl3.transform.position) <= 3f)
			{
				StartCoroutine(SnapToPostion(bowl3Cap.transform, bowl3.transform.position, 0.5f));
				uiItem.OnReleaseUIItem -= OnBowlCapRelease;
				lidSound.Play();
				capCount ++;
				if(capCount == 3 && cnt == 1)
				{
					cnt ++;
				}
			}
		}
	}
}
