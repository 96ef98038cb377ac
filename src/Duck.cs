/*
 * Moves a sprite down by speed each frame unless the game is paused, playing sound 0 at random
 * intervals. Hitting an "Obs" collider ends that loop, plays sound 1, freezes it, swaps to the
 * dead sprite and disables the collider so it can't count twice. It then increments
 * Level19.duckDies and destroys the object after four seconds.
 */
using UnityEngine;
using System.Collections;

public class Duck : MonoBehaviour
{
    internal float speed;
    public Sprite deadDuck;

    public Sound duckSound;

	// Use this for initialization
	void Start ()
    {
        speed = 0.04f;

        StartCoroutine("ProcessDuckSound");
	}
	
	// Update is called once per frame
	void Update ()
    {
        if (!DataManager.isGamePaued)
        {
            transform.position += Vector3.up * -speed;
        }
	}

    void OnTriggerEnter(Collider other)
    {
        if (other.transform.CompareTag("Obs"))      
        {
            StopCoroutine("ProcessDuckSound");

            duckSound.Play(1);

            speed = 0;
            GetComponent<SpriteRenderer>().sprite = deadDuck;
            GetComponent<BoxCollider>().enabled = false;

            Destroy(gameObject, 4);

            Level19.duckDies += 1;
        }
    }

    public void StopSound()
    {
        StopCoroutine("ProcessDuckSound");
    }

    IEnumerator ProcessDuckSound()
    {
        // The integer Range excludes 5, so the wait is 1 to 4 seconds. The coroutine restarts
        // itself by name, which lets StopCoroutine end the loop.
        yield return new WaitForSeconds(Random.Range(1, 5));
        duckSound.Play(0);

        StartCoroutine("ProcessDuckSound");
    }
}
