using UnityEngine;

public class Cycle : MonoBehaviour {
	public float pingpong;
	public float _pingpong;
	public float firstPosition;
	public float speed = 10;
	public int mesafe = 3;

	// Use this for initialization
	void Start () {
		firstPosition = transform.position.x;
		// The integer overload is used, so speed is a whole number from 1 to 9.
		speed = Random.Range (1, 10);
	}
	
	// Update is called once per frame
	void Update () {
		// The offset bounces between 0 and mesafe on world x and replaces any other x movement.
		pingpong = Mathf.PingPong(Time.time*speed, mesafe);
		_pingpong = firstPosition + pingpong;
		transform.position= new Vector3(_pingpong,transform.position.y,transform.position.z);


	}
}
