using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Level7 : BaseLevel
{
    /// <summary>
    /// The big kit.
    /// </summary>
    public tk2dUIItem[] bigKit;

    /// <summary>
    /// The small kit.
    /// </summary>
    public tk2dUIItem[] smallKit;

    /// <summary>
    /// The pipe sound.
    /// </summary>
    public Sound pipeSound;

    /// <summary>
    /// The currently selected item.
    /// </summary>
    private Transform currentSelectedItem;

    /// <summary>
    /// The total kit count.
    /// </summary>
    private int totalKitCnt;

    /// <summary>
    /// The placed kit count.
    /// </summary>
    private int placedKitCnt;

    /// <summary>
    /// The big kit position list.
    /// </summary>
    private Dictionary<string,Vector3> bigKitPos = new Dictionary<string, Vector3>();
    
    /// <summary>
    /// The big kit position state.
    /// </summary>
    private Dictionary<string,bool> bigKitPosState = new Dictionary<string, bool>();
    
    /// <summary>
    /// The small kit position.
    /// </summary>
    private Dictionary<string,Vector3> smallKitPos = new Dictionary<string, Vector3>();
    
    /// <summary>
    /// The small kit position state.
    /// </summary>
    private Dictionary<string,bool> smallKitPosState = new Dictionary<string, bool>();

    /// <summary>
    /// The new big position .
    /// </summary>
    private Dictionary<string,Vector3> bigKitNewPos = new Dictionary<string,Vector3>();

    /// <summary>
    /// The new small position.
    /// </summary>
    private Dictionary<string,Vector3> smallKitNewPos = new Dictionary<string, Vector3>();

    /// <summary>
    /// The item on hand.
    /// </summary>
    private bool isItemHold;

    public override void Start ()
    {
        base.Start ();

        // Both kits count toward completion.
        totalKitCnt = bigKit.Length + smallKit.Length;

        int ctr = 0;

        foreach(tk2dUIItem item in bigKit)
        {
            item.OnDownUIItem += OnBigKitDown;
            // Keys are "B1", "B2" and so on, in array order. Each item's ItemData.stringData must
            // match its key, or the dictionary lookups on press and release will throw.
            bigKitPos.Add ("B"+ (ctr + 1), item.transform.position);
            bigKitPosState.Add ("B"+ (ctr + 1), false);
            // The piece's starting position is stored as its slot first. The piece is then
            // scattered 3 to 4 units right and up to 1 unit down, and that scattered spot becomes
            // where a missed drop returns it.
            item.transform.position += -Vector3.up*Random.Range(0f,1f) + Vector3.right*Random.Range(3f,4f);
            bigKitNewPos.Add("B"+ (ctr + 1),item.transform.position);
            ctr++;
        }

        ctr = 0;

        // The small kit is bound the same way, with keys "S1", "S2" and so on.
        foreach(tk2dUIItem item in smallKit)
        {
            item.OnDownUIItem += OnSmallKitDown;
            smallKitPos.Add ("S"+ (ctr + 1), item.transform.position);
            smallKitPosState.Add ("S"+ (ctr + 1), false);
            item.transform.position += -Vector3.up*Random.Range(0f,1f) + Vector3.right*Random.Range(3f,4f);
            smallKitNewPos.Add("S"+ (ctr + 1),item.transform.position);
            ctr++;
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

        if(isGameRunning)
        {
            if(currentSelectedItem != null && Utility.GetTouchState() && isItemHold){
                Vector3 targetPos = Utility.GetTouchPositionRelativeToWorldSpace((Vector2)Utility.GetTouchPosition(),null);
                currentSelectedItem.position = new Vector3 (targetPos.x,targetPos.y,currentSelectedItem.position.z);
            }
            else if(currentSelectedItem != null && !Utility.GetTouchState() && isItemHold)
            {
                isItemHold = false;
                // Release is detected by polling touch state instead of a UI event, so dragging
                // and dropping work only while the game is running.
                OnItemRelease(currentSelectedItem.GetComponent<ItemData>().stringData,currentSelectedItem.GetComponent<ItemData>().boolData);
            }

            // This check runs every frame while the game runs, and it ends the level once all
            // pieces are placed.
            if(placedKitCnt == totalKitCnt)
            {
                OnLevelOver();
                return;
            }
        }
    }
	
	#region Interface Methods
    
    /// <summary>
    /// Starts the game.
    /// </summary>
    public override void StartGame()
    {
        base.StartGame ();
    }

    /// <summary>
    /// Ons the start game.
    /// </summary>
    public override void OnStartGame()
    {
        base.OnStartGame ();
        StartGame();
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
        // The time rate depends on how much time is left, with a 30-second allowance. For example,
        // if levelTime is 60 and gameTime is 45, the rate is (60 - 15) / 60 = 0.75. The rate is
        // clamped to the range 0 to 1.
        float rate = Mathf.Clamp ((levelTime-(gameTime-30f)) / levelTime,0.0f,1.0f);
        // Placement share maps to 0 to 1000 points, and that total is then scaled by the time
        // rate. If totalKitCnt is 0, the division gives NaN.
        int points = (int)Mathf.Lerp(0f, 1000f, (float)placedKitCnt/totalKitCnt);
        points = (int)(points*rate);
        int stars;
        
        if(points >= 700)
            stars = 3;
        else if (points >= 500)
            stars = 2;
        else if(points >= 250)
            stars = 1;
        else 
            stars = 0;
        Events.RaiseOnLevelOver(7, stars, points);
    }

    /// <summary>
    /// Ons the item release.
    /// </summary>
    /// <param name="data">Data.</param>
    /// <param name="isBig">If set to <c>true</c> is big.</param>
    private void OnItemRelease(string data, bool isBig)
    {
        Vector3 position;

        if(isBig)
            position = bigKitPos[data];
        else
            position = smallKitPos[data];
        // A piece must be dropped within 0.5 units of its own slot. Other pieces' slots are never
        // checked.
        if (Vector3.Distance (currentSelectedItem.position, position) <= .5f) 
        {
            placedKitCnt++;
            pipeSound.Play();
            StartCoroutine(SnapToPostion(currentSelectedItem,position,.5f,false));
            if(isBig)
                bigKitPosState[data] = true;
            else
                smallKitPosState[data] = true;
        }
        else
        {
            if(isBig)
                StartCoroutine(SnapToPostion(currentSelectedItem,bigKitNewPos[data],.5f,false));
            else
                StartCoroutine(SnapToPostion(currentSelectedItem,smallKitNewPos[data],.5f,false));
        }
    }

    /// <summary>
    /// Ons the big kit down.
    /// </summary>
    /// <param name="item">Item.</param>
    private void OnBigKitDown(tk2dUIItem item)
    {
        ItemData data = item.GetComponent<ItemData>();
        // Already-placed pieces ignore presses, which keeps them locked and keeps placedKitCnt
        // from counting a piece twice.
        if (!bigKitPosState [data.stringData]) 
        {
            currentSelectedItem = item.transform;
            isItemHold = true;
        } else 
        {
            return;
        }
    }

    private void OnSmallKitDown(tk2dUIItem item)
    {
        ItemData data = item.GetComponent<ItemData>();
        if (!smallKitPosState [data.stringData]) 
        {
            currentSelectedItem = item.transform;
            isItemHold = true;
        } 
        else 
        {
            return;
        }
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
}
