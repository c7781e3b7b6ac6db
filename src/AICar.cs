/*
 * Drives the VehicleController on the same object toward the transform tagged "Cube" with full
 * throttle. Each frame it re-finds that target if it is gone, computes a clamped steering value
 * from the target's position in local space, and eases the controller's steer input toward it.
 */
using EVP;
using UnityEngine;

public class AICar : MonoBehaviour {

	public Transform mainCarObj;
	public VehicleController ai;

	public Vector3 steerVector;
	public float maxSteer = 15;

	public float distance;
	public float steerSpeed = 4;
	public float newSteer;
	public float steerInput;

	// Use this for initialization
	void Start () {
		mainCarObj = GameObject.FindGameObjectWithTag("Cube").transform;

		ai = transform.GetComponent<VehicleController>();
	}
	
	// Update is called once per frame
	void Update () {

		if (!mainCarObj) {
			mainCarObj = GameObject.FindGameObjectWithTag("Cube").transform;
			
		}
		GetSteer ();
	}

	void GetSteer()
	{
		steerVector = transform.InverseTransformPoint(new Vector3(mainCarObj.position.x, mainCarObj.position.y,mainCarObj.position.z));
		// The side offset over the distance, times maxSteer, is clamped to ±1. For a target at
		// local (1, 0, 10): 15 × 1/10.05 ≈ 1.49, which clamps to 1. Any angle above about 3.8°
		// therefore gives full lock.
		newSteer = Mathf.Clamp((maxSteer * (steerVector.x / steerVector.magnitude)), -1f, 1f);
		distance = Vector3.Distance (transform.position, mainCarObj.transform.position);
		// Steering can change by at most steerSpeed × deltaTime per frame. For example, 4 × 0.02
		// allows a change of 0.08 per frame.
		steerInput = Mathf.MoveTowards (ai.steerInput, newSteer, steerSpeed * Time.deltaTime);
		ai.steerInput = steerInput;
		ai.throttleInput = 1f;


	}
}
