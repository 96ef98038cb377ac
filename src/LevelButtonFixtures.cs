/*
 * Level-select button. Start shows the open or locked child according to DataManager's level state
 * (1 means open) and fills in the stored stars. A click loads the level only when it is open.
 */
using UnityEngine;


public class LevelButtonFixtures : MonoBehaviour
{



	public Transform openTransform;
	public Transform loackedTransform;
	public SpriteRenderer[] starsComp;
	public Sprite sadStar;
	public Sprite[] stars;
	public int level;

	void Start ()
	{
		bool isOpen = DataManager.Instance.GetLevelState (level) == 1;
		openTransform.gameObject.SetActive (isOpen);
		loackedTransform.gameObject.SetActive (!isOpen);
		SetStar (DataManager.Instance.GetLevelStars (level));
	}


	void Update ()
	{
		
	}

	public void SetStar (int star)
	{
		// All slots are reset to sadStar first so that a lower count clears earlier stars. With 2
		// stars, the first two slots are filled and the third stays sad.
		for (int i = 0; i < stars.Length; i++) {
			starsComp [i].sprite = sadStar;

		}
		for (int i = 0; i < star; i++) {
			starsComp [i].sprite = stars [i];
		}
	}

	public void OnButtonClick ()
	{
		if (DataManager.Instance.GetLevelState (level) == 1) {
			DataManager.currentLevel = level;
			Application.LoadLevel (level);
		}
	}
}
