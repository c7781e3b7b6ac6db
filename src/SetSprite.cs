/*
 * Loads the Image sprite from Resources, also in edit mode. "car_red" loads
 * "Sprites/128x128/car/car_red".
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class SetSprite : MonoBehaviour {
	void Start () {
		GetComponent<Image>().sprite = Resources.Load<Sprite>("Sprites/128x128/"+gameObject.name.Split('_')[0]+"/"+gameObject.name);
	}
}
