/*
 * Spins its transform every frame by direction times rotationSpeed degrees per second, scaled by
 * frame time. Forward mode spins about z, and random mode picks a random axis at Start and
 * optionally on restart.
 */
using UnityEngine;

public class RotateMe : MonoBehaviour {

	public enum Direction{forward,random};

	public Direction directionType;
	public float rotationSpeed = 80.0f;

	private Vector3 direction = Vector3.forward;
	private bool rotate = true;

	// Use this for initialization
	void Start () {
		GenerateRandomRotation ();
	}
	
	// Update is called once per frame
	void Update () {
		if( rotate ){
			transform.Rotate( direction * rotationSpeed * Time.deltaTime);
		}
	}

	private void GenerateRandomRotation(){
		if( directionType == Direction.random ){
			// Each component is in 0..1 and the vector is not normalized, so each axis turns at
			// that fraction of rotationSpeed, e.g. 0.5 gives 40 degrees per second.
			direction = new Vector3(Random.value,Random.value,Random.value);
		}
	}

	public void StartRotation( bool generateNewRandomRot){
		if( generateNewRandomRot )
			GenerateRandomRotation();
		rotate = true;
	}

	public void StopRotation(){
		rotate = false;
	}
}
