/*
 * Plays a fixed cycle of spits and scores the player on how quickly they shut the tap afterwards.
 * StartGame launches a coroutine chain in which StartSpiting waits, bends the man and turns the
 * water on, and StopSpiting waits again and stands him back up. The chain repeats until
 * brushSpitTimes spits are done, then StartGameOverWait raises the level-over event with a star
 * count. OnWaterNull shuts the tap and adds points based on the delay since he stood up. Start
 * also hides the timer panel for levels that are not time based.
 */
using UnityEngine;
using System.Collections;

public class Level1 : BaseLevel 
{
	public GameObject standingManSprite;
	public GameObject bendedManSprite;
	public GameObject waterOffSprite;
	public GameObject waterOnSprite;
	public Sound nullSound;
	public Sound spitSound;

	private float waterGallonFactor = 0.5f;
	private int brushSpitTimes = 5;
	private float brushSpitingTimeThreshold = 3f;

	private bool isWaterNullStart = false;
	private float waterGallonWestage = 0;
	private float waterGallonWastageThreshold = 0;
	private int currentSpit = 0;
	private float spitEndTime = 0;
	private float score = 0;

	public override void Start () 
	{
		score = 0;
		// With the defaults this is 3 × 5 × 0.5 = 7.5.
		waterGallonWastageThreshold = brushSpitingTimeThreshold * brushSpitTimes * waterGallonFactor;
		if(!this.levelIsTimeBase)
		{
			InGameUIManager.Instance.timerText.transform.parent.gameObject.SetActive(false);
		}
	}

	public override void OnEnable()
	{
		base.OnEnable();
	}

	public override void OnDisable()
	{
		base.OnDisable();
	}

	void Update()
	{
		if(isWaterNullStart)
			waterGallonWestage += brushSpitingTimeThreshold * Time.deltaTime;
	}

	public override void StartGame()
	{
		base.StartGame();
		StartCoroutine(StartSpiting());
		InGameUIManager.Instance.score.text = "0";
	}
	
	public override void OnStartGame()
	{
		base.OnStartGame();
		this.StartGame();
	}

	void OnLevelOver()
	{
		nullSound.Stop();
		spitSound.Stop();
		int starCount = 0;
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
		Events.RaiseOnLevelOver(1, starCount, (int)score);
	}
	
	IEnumerator StartSpiting()
	{
		yield return new WaitForSeconds(brushSpitingTimeThreshold);
		spitSound.Play();
		currentSpit++;
		standingManSprite.SetActive(false);
		bendedManSprite.SetActive(true);
		waterOffSprite.SetActive(false);
		waterOnSprite.SetActive(true);
		nullSound.Play();
		isWaterNullStart = true;
		StartCoroutine(StopSpiting());
	}

	IEnumerator StopSpiting()
	{
		yield return new WaitForSeconds(brushSpitingTimeThreshold);
		spitEndTime = Time.time;
		bendedManSprite.SetActive(false);
		standingManSprite.SetActive(true);
		// currentSpit is incremented in StartSpiting, so with brushSpitTimes 5 the chain runs five
		// full cycles before the game-over wait.
		if(currentSpit < brushSpitTimes)
		{
			StartCoroutine(StartSpiting());
		}
		else
		{
			StartCoroutine(StartGameOverWait());
		}

	}

	IEnumerator StartGameOverWait()
	{
		yield return new WaitForSeconds(brushSpitingTimeThreshold);
		OnLevelOver();
	}

	public void OnWaterNull()
	{
		if(isWaterNullStart)
		{
			// The tap only counts as shut once the man is standing again, so presses while he is
			// bent change nothing and score nothing.
			if(!bendedManSprite.gameObject.activeSelf)
			{
				nullSound.Stop();
				waterOffSprite.SetActive(true);
				waterOnSprite.SetActive(false);
				isWaterNullStart = false;
				// Points fall linearly with the delay after standing: 250 to 125 in the first
				// second, 125 to 64 in the second, and 64 to 0 in the third. For example, a delay
				// of 1.5 s adds Lerp(125, 64, 0.5) = 94.5. After three seconds the water goes off
				// with no points.
				if(Time.time - spitEndTime <= 1)
				{
					score += Mathf.Lerp(250, 125, Time.time - spitEndTime);
				}
				else if(Time.time - spitEndTime < 2)
				{
					score += Mathf.Lerp(125, 64, Time.time - spitEndTime - 1);
				}
				else if(Time.time - spitEndTime < 3)
				{
					score += Mathf.Lerp(64, 0, Time.time - spitEndTime - 2);
				}

				InGameUIManager.Instance.score.text = string.Empty + (int)score;
			}

		}

	}
}
