using UnityEngine;

public class HitControl : MonoBehaviour {

	public bool hit=false;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	/// <summary>
	/// Any contact sets this, and any single exit clears it even while other contacts remain.
	/// </summary>
	void OnCollisionEnter()
	{
		hit = true;
	}

	void OnCollisionExit()
	{
		hit = false;
	}
}
