/*
 * Holds references to the menu panels and a quality label; it has no behaviour.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuScript : MonoBehaviour {
	public GameObject settingsPanel;
	public GameObject gamePanel;

	public Text qualityText;

	// Use this for initialization
	void Start () {

	}
}
