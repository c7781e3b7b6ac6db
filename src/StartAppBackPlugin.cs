/*
 * Loads a StartApp ad at start; on Escape, StartApp handles back, otherwise the app quits.
 */
using UnityEngine;
using StartApp;

public class StartAppBackPlugin : MonoBehaviour {
	void Start () {
		StartAppWrapper.loadAd();
	}

	void Update () {
		if (Input.GetKeyUp(KeyCode.Escape)) 
		{
			if (!StartAppWrapper.onBackPressed(gameObject.name))
			{
				exit();
			}
		}
	}

	private void exit()
	{
		Application.Quit();
	}
}
