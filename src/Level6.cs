using UnityEngine;
using System.Collections;

public class Level6 : BaseLevel
{
    /// <summary>
    /// The bins.
    /// </summary>
    public Transform[] bins;

    /// <summary>
    /// The items.
    /// </summary>
    public tk2dUIItem[] items;

    /// <summary>
    /// The drop sound.
    /// </summary>
    public Sound dropSound;

    /// <summary>
    /// The right and wrong sound.
    /// </summary>
    public Sound rightWrongSound;

    /// <summary>
    /// The right and wrong signs.
    /// </summary>
    public GameObject[] rightWrongSign;

    /// <summary>
    /// The total item recycled.
    /// </summary>
    private int totalItemRecycled;
	
    /// <summary>
    /// The item recycle points.
    /// </summary>
    private int itemRecyclePoints;

    /// <summary>
    /// The is right sound played.
    /// </summary>
    private bool isRightSoundPlayed;

    /// <summary>
    /// The current selected object.
    /// </summary>
    private Transform currentSelected;

    /// <summary>
    /// The last pos.
    /// </summary>
    private Vector3 lastPos;
    
    public override void Start ()
    {
        base.Start ();
	
        for(int i=0;i<items.Length;i++)
        {
            items[i].OnReleaseUIItem += OnItemRelease;
            items[i].OnDownUIItem += OnItemDown;
        }
    }
	
    public override void OnEnable()
    {
        base.OnEnable ();
    }
	
    public override void OnDisable()
    {
        base.OnDisable ();
    }
	
    public override void Update ()
    {
        base.Update ();
    }
	
	#region Interface Methods

    /// <summary>
    /// Ons the start game.
    /// </summary>
    public override void OnStartGame()
    {
        base.OnStartGame ();
        StartGame();
    }

    /// <summary>
    /// Starts the game.
    /// </summary>
    public override void StartGame()
    {
        base.StartGame ();
    }

    /// <summary>
    /// Stops the game.
    /// </summary>
    public override void StopGame()
    {
        base.StopGame ();
    }

    /// <summary>
    /// Ons the time over.
    /// </summary>
    public override void OnTimerOver()
    {
        base.OnTimerOver ();
        OnLevelOver();
    }
    #endregion
	
    /// <summary>
    /// Raises the level over event.
    /// </summary>
    private void OnLevelOver()
    {
        StopGame();
        // Points scale linearly with correct drops against a fixed 12, so 9 correct gives 750
        // points and 6 correct gives 500. More than 12 correct would push past 1000, because
        // Mathf.Lerp clamps its factor only when more than 12 items exist.
        int points = (int)Mathf.Lerp(0f, 1000f, itemRecyclePoints/12f);
        int stars;

        // Star thresholds are inclusive, so exactly 700 earns three stars and 249 earns none.
        // Level7 uses the same bands.
        if(points >= 700)
            stars = 3;
        else if (points >= 500)
            stars = 2;
        else if(points >= 250)
            stars = 1;
        else 
            stars = 0;
        Events.RaiseOnLevelOver(6, stars, points);
    }

    /// <summary>
    /// Sets the right or wrong.
    /// </summary>
    /// <param name="pos">Position.</param>
    /// <param name="isRight">If set to <c>true</c> is right.</param>
    private void SetRightOrWrong(Vector3 pos,bool isRight)
    {
        GameObject g;
        if (isRight) 
        {
            g =(GameObject) Instantiate(rightWrongSign[0],pos,Quaternion.identity);
        }
        else
        {
            g =(GameObject) Instantiate(rightWrongSign[1],pos,Quaternion.identity);
        }
        // Each sign is destroyed half a second after it is spawned. Index 0 is the right sign and
        // index 1 is the wrong sign.
        Destroy(g,.5f);
    }

    /// <summary>
    /// Snaps to postion.
    /// </summary>
    /// <returns>The to postion.</returns>
    /// <param name="source">Source.</param>
    /// <param name="targetPos">Target position.</param>
    /// <param name="time">Time.</param>
    private IEnumerator SnapToPostion(Transform source, Vector3 targetPos, float time, bool isAlphaZero = false)
    {
        float i = 0.0f;
        float rate = 1/time;
        SpriteRenderer sprite = null;
        if(isAlphaZero)
        {
            sprite = source.GetComponent<SpriteRenderer>();
        }
        while (i < 1.0f) 
        {
            // Each frame the object moves a fraction i of the remaining distance, not of the start
            // offset, so it eases toward the target and reaches it when i reaches 1. A time of
            // zero makes the rate infinite, and the first frame then jumps straight to the target.
            i += Time.deltaTime * rate;
            source.position = Vector3.Lerp(source.position ,targetPos, i);
            if(sprite!=null){
                Color newColor =  sprite.color;
                // Alpha also lerps from its current value each frame, so it falls quickly and is
                // exactly 0 once i reaches 1.
                newColor.a =  Mathf.Lerp(newColor.a,0.0f,i);
                sprite.color = newColor;
            }
            yield return 0;
        }
        Destroy(source.gameObject);

    }

    /// <summary>
    /// Snaps to postion with out destroy.
    /// </summary>
    /// <returns>The to postion with out destroy.</returns>
    /// <param name="source">Source.</param>
    /// <param name="targetPos">Target position.</param>
    /// <param name="time">Time.</param>
    /// <param name="isAlphaZero">If set to <c>true</c> is alpha zero.</param>
    private IEnumerator SnapToPostionWithOutDestroy(Transform source, Vector3 targetPos, float time, bool isAlphaZero = false)
    {
        float i = 0.0f;
        float rate = 1/time;
        SpriteRenderer sprite = null;
        if(isAlphaZero)
        {
            sprite = source.GetComponent<SpriteRenderer>();
        }
        while (i < 1.0f) 
        {
            i += Time.deltaTime * rate;
            source.position = Vector3.Lerp(source.position ,targetPos, i);
            if(sprite!=null){
                Color newColor =  sprite.color;
                newColor.a =  Mathf.Lerp(newColor.a,0.0f,i);
                sprite.color = newColor;
            }
            yield return 0;
        }

    }
    #region Actions

    /// <summary>
    /// Ons the item down.
    /// </summary>
    /// <param name="uiItem">User interface item.</param>
    private void OnItemDown(tk2dUIItem uiItem)
    {
        currentSelected = uiItem.transform;
        lastPos = uiItem.transform.position;
    }

    /// <summary>
    /// Ons the item release.
    /// </summary>
    /// <param name="uiItem">User interface item.</param>
    private void OnItemRelease(tk2dUIItem uiItem)
    {
        int binNum = 0;
        foreach(Transform bin in bins)
        {
            // Bins are tested in array order and the first one within 2 units takes the item, so
            // where bins overlap the lower index wins. The index of each bin in the inspector
            // array must match the tag order in the switch.
            if (Vector3.Distance(uiItem.transform.position,bin.position) <= 2f) 
            {
                // Only a bin index from 0 to 6 can award a point. A bin at index 7 or higher still
                // takes the item, but the drop always counts as wrong.
                switch (binNum) {
                    case 0:
                        if (uiItem.CompareTag ("Plastic")) 
                        {
                            itemRecyclePoints++;
                            rightWrongSound.Play(0);
                            isRightSoundPlayed = true;
                            SetRightOrWrong(bin.position, true);
                        }
                    break;
                    case 1:
                        if (uiItem.CompareTag ("Food")) 
                        {
                            itemRecyclePoints++;
                            rightWrongSound.Play(0);
                            isRightSoundPlayed = true;
                            SetRightOrWrong(bin.position, true);
                        }
                    break;
                    case 2:
                        if (uiItem.CompareTag ("Glass")) 
                        {
                            itemRecyclePoints++;
                            rightWrongSound.Play(0);
                            isRightSoundPlayed = true;
                            SetRightOrWrong(bin.position, true);
                        }
                    break;
                    case 3:
                        if (uiItem.CompareTag ("Electronic")) 
                        {
                            itemRecyclePoints++;
                            rightWrongSound.Play(0);
                            isRightSoundPlayed = true;
                            SetRightOrWrong(bin.position, true);
                        }
                    break;
                    case 4:
                        if (uiItem.CompareTag ("AluminiumSteel")) 
                        {
                            itemRecyclePoints++;
                            rightWrongSound.Play(0);
                            isRightSoundPlayed = true;
                            SetRightOrWrong(bin.position, true);
                        }
                    break;
                    case 5:
                        if (uiItem.CompareTag ("Paper")) 
                        {
                            itemRecyclePoints++;
                            rightWrongSound.Play(0);
                            isRightSoundPlayed = true;
                            SetRightOrWrong(bin.position, true);
                        }
                    break;
                    case 6:
                        if (uiItem.CompareTag ("Wood")) 
                        {
                            itemRecyclePoints++;
                            rightWrongSound.Play(0);
                            isRightSoundPlayed = true;
                            SetRightOrWrong(bin.position, true);
                        }
                    break;
                }
                
                // Every drop onto a bin counts toward the total, right or wrong, so the level ends
                // after each item has been dropped once, whatever the score.
                totalItemRecycled++;
                // The item no longer answers releases, and this coroutine destroys it once the
                // fade completes, so it cannot be dropped twice and inflate the count.
                uiItem.OnReleaseUIItem -= OnItemRelease;
                StartCoroutine(SnapToPostion(uiItem.transform,bin.position,.5f,true));
                dropSound.Play();
                // The flag is the only record of a right answer in this drop. It must be reset
                // afterwards, or the next wrong drop would play no wrong sound.
                if(!isRightSoundPlayed)
                {
                    rightWrongSound.Play(1);
                    SetRightOrWrong(bin.position, false);
                }
                isRightSoundPlayed = false;
                // This ending can fire alongside the timer ending, and nothing shown here stops
                // OnLevelOver from running twice.
                if(totalItemRecycled.Equals(items.Length))
                {
                    OnLevelOver();
                }
                return;
            }
            binNum++;
        }
        // Missing every bin sends the item back to where the press began, without fading it or
        // destroying it.
        StartCoroutine(SnapToPostionWithOutDestroy(currentSelected ,lastPos,.5f,false));
        return;
    }
    #endregion
}
