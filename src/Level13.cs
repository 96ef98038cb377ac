/*
 * Runs a reaction test. StartLight waits a random 1.5–3 s, shows the light with a sound, starts
 * the StartTimer count and pulses the light's scale up to 1.5 and back. OnLightTouch hides the
 * light, stops the count and schedules the next light until three have appeared, then ends the
 * level. Stars and score come from the reaction time accumulated over all lights.
 */
using UnityEngine;
using System.Collections;

public class Level13 : BaseLevel 
{
	public Transform onLight;
	public Sound lightSound;
	
	public int invalidTouch;
	public float lastTouchTime;

	private float timeTaken;
	private float randomTime;
	private int lightOnTimes;

	// Use this for initialization
	public override void Start () 
	{
		base.Start();
		invalidTouch = -1;
		randomTime = UnityEngine.Random.Range(1.5f, 3f);
	}

	public override void OnEnable()
	{
		base.OnEnable();
	}
	
	public override void OnDisable()
	{
		base.OnDisable();
	}

	public override void OnTimerOver()
	{
		base.OnTimerOver();
		OnLevelOver();
	}
	
	// Update is called once per frame
	public override void Update ()
	{
		base.Update();
		// At most one touch is counted per 0.1 s. OnLightTouch subtracts one, so a tap on the
		// light itself does not add to the count.
		if(this.isGameRunning && Utility.GetTouchState())
		{
			if(lastTouchTime < Time.time)
			{
				invalidTouch++;
				lastTouchTime = Time.time + 0.1f;
			}
		}
	}

	public void OnLightTouch()
	{
		invalidTouch--;
		onLight.gameObject.SetActive(false);
		// StartTimer is started by string in StartLight so that it can be stopped here by the same
		// name.
		StopCoroutine("StartTimer");
		if(lightOnTimes <3)
		StartCoroutine("StartLight");
		if(lightOnTimes == 3)
			OnLevelOver();
	}
	
	public override void OnStartGame()
	{
		base.OnStartGame();
		StartGame();
	}
	
	public override void StartGame()
	{
		base.StartGame();
		StartCoroutine("StartLight");
	}
	
	void OnLevelOver()
	{
		StopGame();
		int starCount = 0;
		if(timeTaken > 5)
		{
			starCount = 1;
		}
		else if(timeTaken > 2 && timeTaken < 5)
		{
			starCount = 2;
		}
		else
		{
			starCount = 3;
		}
		int score = 0;
		if(starCount == 3)
		{
			score = 1000;
		}
		else if(starCount == 2)
		{
			score = 500;
		}
		if(starCount == 1)
		{
			score = 250;
		}
		Events.RaiseOnLevelOver(13, starCount, score);
	}
	
	IEnumerator StartTimer()
	{
		while (true)
		{
			yield return new WaitForSeconds(0.1f);
			// timeTaken gains 0.1 per tick and is never reset, so it accumulates across all three
			// lights.
			timeTaken += 0.1f;
		}
	}

	IEnumerator StartLight()
	{
		yield return new WaitForSeconds(randomTime);
		lightSound.Play();
		lightOnTimes++;
		StartCoroutine("StartTimer");
		onLight.gameObject.SetActive(true);
		
		float i = 0.0f;
		// A rate of 5 makes each half of the pulse last about 0.2 s.
		float rate = (1.0f/1.0f) * 5;
		
		while (i < 1.0f) {
			i += Time.deltaTime * rate;
			
			onLight.localScale = Vector3.Lerp(Vector3.one, Vector3.one * 1.5f, i);
			yield return 0;
		}
		i = 0.0f;
		while (i < 1.0f) {
			i += Time.deltaTime * rate;
			
			onLight.localScale = Vector3.Lerp(Vector3.one * 1.5f, Vector3.one, i);
			yield return 0;
		}
		randomTime = UnityEngine.Random.Range(1.5f, 3f);

	}
}
