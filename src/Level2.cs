using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Level2 : BaseLevel {

    public GameObject solarPanelPrefab;       // Prefab of the solar panel spawned on touch
    public Transform solarPanelRefTransform;  // Empty transformation that contains all colliders
    public Transform solarPanelSpawnPoint;    // Transform of the point where the solar panels spawn
    public Sound dropSound;                   // The drop sound of solar panel into colliders

    private int solarPlaced = 0;              // Total number of solar placed
    private bool isSolarPanelHold = false;    // Check if there is a solar panel on hold
    private GameObject currentSolarPanel;     // Reference of the current on hold solar panel object
    private List<Transform> solarPanels = new List<Transform>();  // List of transforms present in solar panels referance transform (which are colliders)
    private List<bool> solarPanelsPlacedState = new List<bool>(); // States of solar panels present in colliders. True if a panel is placed in the collider at the same index

    private int totalSolar = 15;

    override public void Start() {
        base.Start();

        for (int x = 0; x < solarPanelRefTransform.childCount; x++) {
            // Slot children must be named "1" to childCount, so the list index matches the
            // placed-state index.
            solarPanels.Add(solarPanelRefTransform.FindChild((x + 1).ToString()));
            solarPanelsPlacedState.Add(false);
        }
    }

    public override void OnEnable() {
        base.OnEnable();                
    }

    public override void OnDisable() {
        base.OnDisable();
    }

    public override void Update() {
        base.Update();

        if (!isTimerOver) {
            if (Utility.GetTouchState() && isSolarPanelHold) {
                Vector3 touchPos = Utility.GetTouchPositionRelativeToWorldSpace(Utility.GetTouchPosition(), null);
                // Keep the panel's own z so it stays on its depth layer while following the touch.
                currentSolarPanel.transform.position = new Vector3(touchPos.x, touchPos.y, currentSolarPanel.transform.position.z);
            } else if (!Utility.GetTouchState() && isSolarPanelHold) {
                // Clear the hold flag first so each drag is released only once.
                isSolarPanelHold = false;
                OnSolarPanelRelease();
            }
        }
    }
    // Event called when OK button is pressed on instructions screen
    public override void OnStartGame() {
        base.OnStartGame();
        StartGame();        
    }

    public override void StartGame() {
        base.StartGame();
    }

    // Event called when the timer is over
    override public void OnTimerOver() {
        base.OnTimerOver();
        OnLevelOver();
    }
    // Calculates results based on the number of solar panels placed
    private void OnLevelOver() {
        StopGame();
        stopTimer = true;
        // The score is linear in panels placed out of 15, e.g. 11 gives 733 (3 stars), 8 gives 533
        // (2 stars), 4 gives 266 (1 star).
        int score = (int)Mathf.Lerp(0, 1000, (float)solarPlaced / totalSolar);
        int starCount;
        if (score >= 700) {
            starCount = 3;
        } else if (score >= 500) {
            starCount = 2;
        } else if (score >= 250) {
            starCount = 1;
        } else {
            starCount = 0;
        }
        Events.RaiseOnLevelOver(2, starCount, score);
    }

    // OnEvent solar panel is released by user
    void OnSolarPanelRelease() {
        int count = 0;
        // count is the index into solarPanelsPlacedState for the current slot.
        foreach (Transform panelTransform in solarPanels) {
            if(panelTransform == null) {
            	return;
            }	
            // The first free slot in list order within 1.5 units of the panel takes it.
            if (!solarPanelsPlacedState[count] && Vector3.Distance(panelTransform.position, currentSolarPanel.transform.position) <= 1.5f) {
                dropSound.Play();
                solarPlaced++;
                solarPanelsPlacedState[count] = true;
                StartCoroutine(SnapToPostion(currentSolarPanel.transform, panelTransform.position, 0.5f));
                // The panel was grown to double size when spawned, so shrink it back to normal.
                StartCoroutine(ScaleTo(currentSolarPanel.transform, Vector3.one, 0.5f));
                return;
            }
            count++;
        }
        // Animate the solar panel back to the spawn point since it was not dropped on a collider
        StartCoroutine(SnapToPostion(currentSolarPanel.transform, solarPanelSpawnPoint.position, 0.5f, true));
        StartCoroutine(ScaleTo(currentSolarPanel.transform, Vector3.one, 0.3f));
    }

    // Coroutine to snap a solar panel to the collider
    IEnumerator SnapToPostion(Transform source, Vector3 targetPos, float time, bool isAlphaZero = false) {
        float i = 0.0f;
        float rate = 1.0f / time;
        SpriteRenderer sprite = null;

        if (isAlphaZero) {
            // Fading needs a SpriteRenderer on the panel's first child.
            sprite = source.GetChild(0).transform.GetComponent<SpriteRenderer>();
        }
        while (i < 1.0f) {
            i += Time.deltaTime * rate;
            // Lerping from the current position with a growing t eases out, and the panel lands
            // exactly once i reaches 1.
            source.position = Vector3.Lerp(source.position, targetPos, i);
            if (sprite != null) {
                Color newColor = sprite.color;
                newColor.a = Mathf.Lerp(newColor.a, 0.0f, i);
                sprite.color = newColor;
            }
            yield return 0;
        }
        // A panel sent back to the spawn point is destroyed once it arrives.
        if (targetPos.Equals(solarPanelSpawnPoint.position)) {
            Destroy(source.gameObject);
        }

        // The level ends only after the last panel finishes snapping.
        if(solarPlaced == totalSolar && isGameRunning) {
            OnLevelOver();
        }
    }

    // Coroutine to get the scale of the object back to normal
    IEnumerator ScaleTo(Transform source, Vector3 targetScale, float time) {
        float i = 0.0f;
        float rate = 1.0f / time;

        while (i < 1.0f) {
            i += Time.deltaTime * rate;
            source.localScale = Vector3.Lerp(source.localScale, targetScale, i);
            yield return 0;
        }
    }

    // OnEvent when users touches a solar panel instruction
    public void OnSolarTouch() {
        // No new panel spawns once the timer is over or every slot is filled.
        if (!isTimerOver && solarPlaced < totalSolar) {
            currentSolarPanel = (GameObject)Instantiate(solarPanelPrefab, solarPanelSpawnPoint.position, Quaternion.identity);
            currentSolarPanel.transform.parent = transform;
            isSolarPanelHold = true;
            StartCoroutine(ScaleTo(currentSolarPanel.transform, Vector3.one * 2f, 0.3f));
        }
    }

}
