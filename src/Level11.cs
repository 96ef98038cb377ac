/*
 * Runs a car-loading game over several waves. RideCar moves the car between two marker positions
 * over 7 s and restarts itself until totalWave rides are done. OnManSelect stores where a drag
 * began so that OnManRelease can send a rejected person back there. At most five people board per
 * ride. The level ends after the last ride or once every person has boarded, and the score is
 * proportional to the number carried out of 11.
 */
using UnityEngine;
using System.Collections;

public class Level11 : BaseLevel 
{
	public Transform car;
	public tk2dUIItem[] mans;
	public Transform[] startingEndingPos;
	public int totalWave = 3;

	private Vector3 selectedMan;
	private int totalPeopleInCar = 0;
	private int currentWaveCount = 0;
	private int peopleInAnCar = 0;

	public override void Start ()
	{
		base.Start();
	
		foreach(tk2dUIItem man in mans)
		{
			man.OnDownUIItem += OnManSelect;
			man.OnReleaseUIItem += OnManRelease;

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
	
	public override void Update () 
	{
		base.Update();
	}
	
	public override void OnStartGame()
	{
		base.OnStartGame();
		this.StartGame();
	}
	
	public override void StartGame()
	{
		base.StartGame();
		// The coroutine is started by name so that OnLevelOver can stop it with StopCoroutine
		// using the same name.
		StartCoroutine("RideCar", 7);
	}

	void OnLevelOver()
	{ 
		isGameRunning = false;
		car.GetComponent<Sound>().Stop();
		StopCoroutine("RideCar");
		// For example, 8 people carried give 1000 × 8 / 11 = 727, which is three stars.
		int score =	(int)Mathf.Lerp(0, 1000, totalPeopleInCar/11.0f);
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
		Events.RaiseOnLevelOver(11, starCount, score);
	}

	IEnumerator SnapToPostion(Transform source, Vector3 targetPos, float time, bool isAlphaZero = false, bool needToDestroy = true)
	{
		float i = 0.0f;
		float rate = 1.0f/time;
		SpriteRenderer sprite = null;
		if(isAlphaZero)
		{
			sprite = source.GetComponent<SpriteRenderer>();
		}
		while (i < 1.0f) 
		{
			i += Time.deltaTime * rate;
			
			// The lerp starts from the current position each frame, so movement eases in, and the
			// object lands exactly on the target once i reaches 1.
			source.position = Vector3.Lerp(source.position, targetPos, i);
			if(sprite != null)
			{
				Color newColor = sprite.color;
				newColor.a = Mathf.Lerp(newColor.a, 0, i);
				sprite.color = newColor;
			}

			yield return 0;
		}
		if(needToDestroy)
		{
			Destroy(source.gameObject);
		}
	}

	IEnumerator RideCar(float time)
	{
		currentWaveCount++;
		car.GetComponent<Sound>().Play();
		float i = 0.0f;
		float rate = 1.0f/time;
		while (i < 1.0f) 
		{
			i += Time.deltaTime * rate;
			
			car.position = Vector3.Lerp(startingEndingPos[0].position, startingEndingPos[1].position, i);
			yield return 0;
		}
		// The car snaps back to the start position for the next wave.
		car.position = startingEndingPos[0].position;
		car.GetComponent<Sound>().Stop();
		if(currentWaveCount < totalWave)
		{
			peopleInAnCar = 0;
			StartCoroutine("RideCar", 7);
		}
		else
		{ 
			OnLevelOver();
		}
	}

	public void OnManSelect(tk2dUIItem uiItem)
	{
		selectedMan = uiItem.transform.position;
	}

	public void OnManRelease(tk2dUIItem uiItem)
	{
		// A person boards only within 2 units of the car while fewer than five are aboard this
		// ride. Once boarded, the person stops listening for release and fades out at the car
		// before being destroyed.
		if(peopleInAnCar < 5 && Vector3.Distance(uiItem.transform.position, car.position) <= 2.0f)
		{
			peopleInAnCar++;
			totalPeopleInCar += 1;
			uiItem.OnReleaseUIItem -= OnManRelease;
			StartCoroutine(SnapToPostion(uiItem.transform, car.position, 0.5f, true, true));
		}
		else
		{
			StartCoroutine(SnapToPostion(uiItem.transform, selectedMan, 0.5f, false, false));
		}
		if(totalPeopleInCar == mans.Length)
		{
			OnLevelOver();
		}
	}
}
