/*
 * Runs a sorting game. ThrowFood spawns a random food prefab at a random spawn point every 1.5 s,
 * fifteen times, and subscribes to its press and release events. Releasing a food within 5 units
 * of either refrigaratorPoints entry plays an effect and sounds and fades it into that point, but
 * only the second point raises validFoodCount. Any other release sends the food back to where the
 * press began. The level ends after the last spawn or when the timer runs out, scoring valid
 * placements out of 15.
 */
using UnityEngine;
using System.Collections;

public class Level14 : BaseLevel 
{
	public GameObject[] foodPrefabs;
	public Transform[] junkFoodPoints;
	public Transform[] refrigaratorPoints;
	public Sound placeSound;
	public GameObject rs, ws;
	public Transform pos;
	public Sound sound;

	private float foodGenerateThreshold = 1.5f;
	private float foodGenerated = 0;
	private float foodToGenerate = 15;
	private Vector3 currentFoodPos;
	private int validFoodCount;

	
	// Use this for initialization
	public override void Start()
	{
		base.Start();
	}
	
	public override void OnEnable()
	{
		base.OnEnable();
	}
	
	public override void OnDisable()
	{
		base.OnDisable();
	}
	
	// Update is called once per frame
	public override void Update () 
	{
		base.Update();
	}

	public override void OnTimerOver()
	{
		base.OnTimerOver();
		OnLevelOver();
	}

	public override void OnStartGame()
	{
		base.OnStartGame();
		this.StartGame();
	}

	public override void StartGame()
	{
		base.StartGame();
		StartThrowingFood();
	}

	void OnLevelOver()
	{
		StopGame();
		// foodToGenerate is a float, so the division is not integer division. For example, 11
		// valid out of 15 gives 733, which is three stars.
		int score = (int)Mathf.Lerp(0, 1000, validFoodCount / foodToGenerate);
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
		Events.RaiseOnLevelOver(14, starCount, score);
	}

	void StartThrowingFood()
	{
		StartCoroutine("ThrowFood");
	}
	
	IEnumerator ThrowFood()
	{
		yield return new WaitForSeconds(foodGenerateThreshold);
		foodGenerated++;
		// The integer Random.Range excludes its upper bound, so each prefab and spawn point can be
		// picked and none is out of range.
		GameObject food = Instantiate(foodPrefabs[UnityEngine.Random.Range(0, foodPrefabs.Length)], junkFoodPoints[UnityEngine.Random.Range(0, junkFoodPoints.Length)].position, Quaternion.identity) as GameObject;
		food.GetComponent<tk2dUIItem>().OnDownUIItem += OnDownFood;
		food.GetComponent<tk2dUIItem>().OnReleaseUIItem += OnReleaseFood;
		
		// After the 15th item the level ends one throw later, so it too can be sorted.
		if(foodGenerated < foodToGenerate)
		{
			StartCoroutine("ThrowFood");
		}
		else
		{
			yield return new WaitForSeconds(foodGenerateThreshold);
			OnLevelOver();
		}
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
			// The loop ends as soon as the transform has been destroyed, so no destroyed object is
			// moved or later destroyed again.
			if(source == null)
			break;
			source.position = Vector3.Lerp(source.position, targetPos, i);
			if(sprite != null)
			{
				Color newColor = sprite.color;
				newColor.a = Mathf.Lerp(newColor.a, 0, i);
				sprite.color = newColor;
			}
			yield return 0;
		}
		if(needToDestroy && source != null)
		{
			Destroy(source.gameObject);
		}
	}

	private void OnDownFood(tk2dUIItem uiItem)
	{
		// This stored position is shared by all foods and is overwritten on each press. A release
		// that misses both points returns the food here.
		currentFoodPos = uiItem.transform.position;
	}

	private void OnReleaseFood(tk2dUIItem uiItem)
	{
		// Point 0 is tested first, so a drop within 5 units of both points counts for point 0 and
		// earns nothing.
		if(Vector3.Distance(uiItem.transform.position, refrigaratorPoints[0].position) <= 5f)
		{
			GameObject ps = Instantiate(ws, pos.position, Quaternion.identity) as GameObject;
			Destroy(ps, 0.5f);
			uiItem.OnReleaseUIItem -= OnReleaseFood;
			StartCoroutine(SnapToPostion(uiItem.transform, refrigaratorPoints[0].position, 0.5f, true, true));
			placeSound.Play();
			sound.Play(1);
		}
		else if(Vector3.Distance(uiItem.transform.position, refrigaratorPoints[1].position) <= 5f)
		{
			GameObject ps = Instantiate(rs, pos.position, Quaternion.identity) as GameObject;
			Destroy(ps, 0.5f);
			validFoodCount++;
			uiItem.OnReleaseUIItem -= OnReleaseFood;
			StartCoroutine(SnapToPostion(uiItem.transform, refrigaratorPoints[1].position, 0.5f, true, true));
			placeSound.Play();
			sound.Play(0);
		}
		else
		{
			StartCoroutine(SnapToPostion(uiItem.transform, currentFoodPos, 0.5f, false, false));
		}
	}
}
