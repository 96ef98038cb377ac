/*
 * Holds generic per-object values for other scripts. It forwards animation-end and, when
 * sendTriggerMessage is set, trigger-enter callbacks as Events carrying its GameObject.
 */
using UnityEngine;



public class ItemData : MonoBehaviour
{


	public string stringData;
	public int intData;
	public float floatData;
	public bool boolData;
	public bool sendTriggerMessage;
	void Start ()
	{

	}


	void Update ()
	{

	}

	public void AnimationOver ()
	{

		Events.RaiseOnAnimationOver (gameObject);
	}

	public void OnTriggerEnter (Collider other)
	{

		if (sendTriggerMessage) {
			Events.RaiseOnTriggerEnter (gameObject);
		}
	}

}
