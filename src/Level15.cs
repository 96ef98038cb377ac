/*
 * Runs a switch-off task over six appliances. Each handler flips one sprite's active state and
 * moves ligthOff up or down to match, so ligthOff always equals the number of appliances in their
 * off state. Update ends the level once all six are off, and the timer running out ends it too.
 * The score is the share switched off, scaled by a time factor.
 */
using UnityEngine;

public class Level15 : BaseLevel 
{
	public GameObject acOffSprite;
	public GameObject bulbOffSprite;
	public GameObject dvdOffSprite;
	public GameObject monitorOffSprite;
	public GameObject musicSysOffSprite;
	public GameObject tvOffSprite;
	public Sound switchSound;
	
	private int ligthOff = 0;

	public override void Start()
	{
		base.Start();
	}

	public override void Update () 
	{
		base.Update();
		if(this.isGameRunning)
		if(acOffSprite.activeSelf && !bulbOffSprite.activeSelf && dvdOffSprite.activeSelf && monitorOffSprite.activeSelf && musicSysOffSprite.activeSelf && tvOffSprite.activeSelf)
		{
			stopTimer = true;
			// Clearing isGameRunning keeps this check from calling OnLevelOver again on later
			// frames.
			isGameRunning = false;
			OnLevelOver();
		}
	}
	
	public override void OnTimerOver()
	{
		base.OnTimerOver();
		OnLevelOver();
	}

	public override void StartGame()
	{
		base.StartGame();
	}

	void OnLevelOver()
	{
		isGameRunning = false;
		// This allows 3 s of grace. For example, levelTime 20 and gameTime 13 give (20 − 10) / 20
		// = 0.5, so all six off scores 500.
		float finalTimeFactor = Mathf.Clamp01((levelTime - (gameTime - 3.0f)) / levelTime);
		int score = (int)Mathf.Lerp(0, 1000, ligthOff/6.0f);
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
		Events.RaiseOnLevelOver(15, starCount, score);
	}

	public override void OnStartGame()
	{
		base.OnStartGame();
		StartGame();
	}

	public void OnAC()
	{
		if(this.isGameRunning)
		{ 
			switchSound.Play();
			acOffSprite.SetActive(!acOffSprite.activeSelf);
			if(acOffSprite.activeSelf)
			{
				ligthOff += 1;
			}
			else
			{
				ligthOff -= 1;
			}
		}
	}

	public void OnBulb()
	{
		if(this.isGameRunning)
		{
			switchSound.Play();
			bulbOffSprite.SetActive(!bulbOffSprite.activeSelf);
			if(bulbOffSprite.activeSelf)
			{
				ligthOff -= 1;
			}
			else
			{
				ligthOff += 1;
			}
		}
	}

	public void OnDvd()
	{
		if(this.isGameRunning)
		{
			switchSound.Play();
			dvdOffSprite.SetActive(!dvdOffSprite.activeSelf);
			if(dvdOffSprite.activeSelf)
			{
				ligthOff += 1;
			}
			else
			{
				ligthOff -= 1;
			}
		}
	}

	public void OnMonitor()
	{
		if(this.isGameRunning)
		{
			switchSound.Play();
			monitorOffSprite.SetActive(!monitorOffSprite.activeSelf);
			if(monitorOffSprite.activeSelf)
			{
				ligthOff += 1;
			}
			else
			{
				ligthOff -= 1;
			}
		}
	}

	public void OnMusic()
	{
		if(this.isGameRunning)
		{
			switchSound.Play();
			musicSysOffSprite.SetActive(!musicSysOffSprite.activeSelf);
			if(musicSysOffSprite.activeSelf)
			{
				ligthOff += 1;
			}
			else
			{
				ligthOff -= 1;
			}
		}
	}

	public void OnTv()
	{
		if(this.isGameRunning)
		{
			switchSound.Play();
			tvOffSprite.SetActive(!tvOffSprite.activeSelf);
			if(tvOffSprite.activeSelf)
			{
				ligthOff += 1;
			}
			else
			{
				ligthOff -= 1;
			}
		}
	}
}
