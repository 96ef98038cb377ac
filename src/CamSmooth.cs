/*
 * Moves the object forward at a steady speed each frame while the device's sideways tilt steers it
 * left or right.
 */
using UnityEngine;

public class CamSmooth : MonoBehaviour {
	
	private Vector3 toPos;
	private float x;
	
	void Start () {
		toPos=transform.position;
	}
	
	void Update () {
		x=Input.acceleration.x;
		Debug.Log(x);
		toPos+=Vector3.right*x*1f+Vector3.forward*100*Time.deltaTime;
		// Eases x toward the -30 to 30 range rather than clamping it, so x=32 with deltaTime 0.02
		// becomes 30.8.
		toPos=new Vector3(Mathf.Lerp(toPos.x,Mathf.Clamp(toPos.x,-30f,30f),Time.deltaTime*30),toPos.y,toPos.z);
		
		transform.position=toPos;
		
	}
}
