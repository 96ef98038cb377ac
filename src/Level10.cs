/*
 * Scores a drag-and-drop plating task. Each released food item adds its ItemData value to the
 * total of the first platter in range. A platter is counted and destroyed once its total equals
 * its target of 6, 9 or 10. The level ends when all three totals sum to their combined target or
 * when the timer runs out. The score scales the number of completed platters by a time factor.
 */
using UnityEngine;

public class Level10 : BaseLevel 
{
	public Transform plat1;
	public Transform plat2;
	public Transform plat3;
	public tk2dUIItem[] foodItems;
	public float totalPrice;

	private float Plat1Point = 0;
	private float Plat2Point = 0;
	private float Plat3Point = 0;
	private float actualPlat1Point = 6;
	private float actualPlat2Point = 9;
	private float actualPlat3Point = 10;
	private int cnt = 0;

	public override void Start ()
	{
		base.Start();

		foreach(tk2dUIItem uiitem in foodItems)
		{
			uiitem.OnReleaseUIItem += OnFoodRelease;
		}
	}
	
	public override void Update () 
	{
		base.Update();
		if(this.isGameRunning)
		if(Plat1Point+Plat2Point+Plat3Point == actualPlat1Point+actualPlat2Point+actualPlat3Point)
		{
			OnLevelOver();
		}

	}
	
	public override void StartGame()
	{
		base.StartGame();
	}
	
	public override void OnStartGame()
	{
		base.OnStartGame();
		this.StartGame();
	}

	public override void OnTimerOver()
	{
		base.OnTimerOver();
		OnLevelOver();
	}

	void OnLevelOver()
	{
		StopGame();
		
		// The 5 s of grace keep the full factor for early finishes. For example, levelTime 30 and
		// gameTime 20 give (30 − 15) / 30 = 0.5.
		float finalTimeFactor = Mathf.Clamp01((levelTime - (gameTime - 5.0f)) / levelTime);
		
		// Each completed platter gives 334, so three give 1002, which is clamped to 1000.
		int score = Mathf.Clamp(334*cnt, 0, 1000);
		score = (int)(score * finalTimeFactor);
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
		Events.RaiseOnLevelOver(10, starCount, score);
	}

	private void OnFoodRelease(tk2dUIItem uiItem)
	{
		// Platters are tested in order with radii of 1.5, 2.5 and 2.8. A destroyed platter
		// compares equal to null and is skipped. The dropped item is reparented and unsubscribed,
		// so it cannot be counted twice.
		if(plat1 != null && Vector3.Distance(uiItem.transform.position, plat1.position) <= 1.5f)
		{
			Plat1Point = Plat1Point + uiItem.GetComponent<ItemData>().floatData;
			uiItem.transform.parent = plat1;
			uiItem.OnReleaseUIItem -= OnFoodRelease;
			if(Plat1Point.Equals(actualPlat1Point))
			{
				cnt = cnt + 1;
				Destroy(plat1.gameObject);
			}
			
		}
		else if(plat2 != null && Vector3.Distance(uiItem.transform.position, plat2.position) <= 2.5f)
		{
			Plat2Point = Plat2Point + uiItem.GetComponent<ItemData>().floatData;
			uiItem.transform.parent = plat2;
			uiItem.OnReleaseUIItem -= OnFoodRelease;
			if(Plat2Point.Equals(actualPlat2Point))
			{
				cnt = cnt + 1;
				Destroy(plat2.gameObject);
				
			}
		}
		else if(plat3 != null && Vector3.Distance(uiItem.transform.position, plat3.position) <= 2.8f)
		{
			Plat3Point = Plat3Point + uiItem.GetComponent<ItemData>().floatData;
			uiItem.transform.parent = plat3;
			uiItem.OnReleaseUIItem -= OnFoodRelease;
			if(Plat3Point.Equals(actualPlat3Point))
			{
				cnt = cnt + 1;
				Destroy(plat3.gameObject);
				
			}
		}
	}
}
