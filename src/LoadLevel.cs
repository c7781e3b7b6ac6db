using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LoadLevel : MonoBehaviour {
	public Text playText;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void LL(string levelName)
	{
		playText.text = "Loading...";
		// levelName must be a scene that is added to the build.
		SceneManager.LoadScene (levelName);
	}
}
