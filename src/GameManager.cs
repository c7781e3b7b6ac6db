/*
 * Runs the driving scene. Awake spawns the chosen car and registers it with the VehicleManager,
 * and UI callbacks switch the control scheme, camera mode, zoom and toggles. Update scores drifts
 * from tire slip, builds a running total, and banks it into the saved "maxScore" after a quiet
 * spell. Any collision reported by HitControl wipes the total.
 */
using EVP;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour {
	public VehicleController[] cars = new VehicleController[0];
	public VehicleViewConfig vehicleViewConfig;
	public VehicleCameraController vehicleCamera;
	public VehicleManager vehicleManager;
	public VehicleTelemetry vehicleTelemetry;
	public VehicleController activeVehicle;
	public VehicleStandardInput vehicleStandartInput;
	public SteeringWheel direction;

	public GameObject panel;
	public GameObject settingsPanel;
	public GameObject smokeEffect;
	public GameObject musicObject;

	public GameObject[] aiCarsHolder = new GameObject[0];

	public Transform spawnPoint;

	float score;
	public float speed;
	public Text speedText;

	public float maxScore;
	public float lastScore;
	public float totalScore;
	public float newScore ;
	public float lastTotal;
	/// <summary>
	/// t and t2 are frame-counted waits, not seconds, used after a drift ends before the total is
	/// saved.
	/// </summary>
	public float t;
	public float t2;
	public Text maxScoreText;
	public Text totalScoreText;
	public Text driftScoreText;
	public Text newScoreText;

	public bool autoGas;
	public bool steeringWheel;
	public bool buttons;

	public RectTransform gasPedal;
	public RectTransform brakePedal;
	public RectTransform rightButton;
	public RectTransform leftButton;
	public RectTransform handbrakeButton;
	public RectTransform right2Button;

	public bl_AllOptionsPro graphicSettings;

	/// <summary>
	/// Cycles 1, 2, 3 and then back to 0; Zoom multiplies it by 10.
	/// </summary>
	int zoomCounter;

	public void ShowSettingMenu()
	{
		graphicSettings.ShowMenu ();
	}

	public void Gas(float val)
	{
		vehicleStandartInput.forwardInput = val;
	}

	public void Fren(float val)
	{
		vehicleStandartInput.reverseInput = val;
	}

	/// <summary>
	/// In buttons or autoGas mode val is used as is. In steering-wheel mode val is ignored and the
	/// negated wheel angle is used. If no mode flag is set, the steer input is left unchanged.
	/// </summary>
	public void Steer(float val)
	{
		if (buttons || autoGas) {
			vehicleStandartInput.steerInput = val;

		} else if(steeringWheel)
		{
			vehicleStandartInput.steerInput = -1 * direction.GetAngle ();
		}
	}

	public void Smoke(bool v)
	{
		smokeEffect.SetActive (v);
	}

	public void HandBrake(float val)
	{
		vehicleStandartInput.handbrakeInput = val;
	}

	private void Awake()
	{
		// A missing "ChoseCarInt" key reads as 0. An index past the end of cars throws here.
		activeVehicle = Instantiate(cars[PlayerPrefs.GetInt("ChoseCarInt")], spawnPoint.position, spawnPoint.rotation);

		// Slot 0 is overwritten, so vehicleManager.vehicles must already hold at least one
		// element.
		vehicleManager.vehicles [0] = activeVehicle;
		vehicleManager.defaultVehicle = 0;
		vehicleManager.SelectVehicle(vehicleManager.defaultVehicle);

		vehicleViewConfig = activeVehicle.GetComponent<VehicleViewConfig> ();
	}

	public void ActiveAICars(bool v)
	{
		foreach (var aiCar in aiCarsHolder) {
			aiCar.SetActive (v);
		}
	}

	public void Music(bool v)
	{
		musicObject.SetActive (v);
	}

	/// <summary>
	/// Values other than 0–2 leave the flags as they are and apply nothing.
	/// </summary>
	public void ChangeController(int n)
	{
		Debug.Log (n);

		switch (n) {
		case 0:
			buttons = true;
			autoGas = false;
			steeringWheel = false;
			ApplyControllerChange ();

			break;
		case 1:
			buttons = false;
			autoGas = true;
			steeringWheel = false;
			ApplyControllerChange ();

			break;
		case 2:
			buttons = false;
			autoGas = false;
			steeringWheel = true;
			ApplyControllerChange ();
			break;
		
		}
	}
	/// <summary>
	/// Applies whatever mode flags were set in the inspector.
	/// </summary>
	void Start () {
		ApplyControllerChange ();
	}

	void ApplyControllerChange()
	{
		// Cleared first so that leaving autoGas stops the constant throttle that branch sets.
		vehicleStandartInput.forwardInput = 0f;
		// autoGas hides the pedals, handbrake, right button and wheel, and shows only right2 and
		// left. buttons shows every control except right2 and the wheel.
		if (autoGas) {
			Debug.Log ("ben bastım");

			vehicleStandartInput.forwardInput = 1f;

			gasPedal.gameObject.SetActive (!autoGas);
			brakePedal.gameObject.SetActive (!autoGas);
			handbrakeButton.gameObject.SetActive (!autoGas);
			rightButton.gameObject.SetActive (!autoGas);
			right2Button.gameObject.SetActive (autoGas);
			leftButton.gameObject.SetActive (autoGas);

			direction.gameObject.SetActive (!autoGas);


		} else if(buttons){
			gasPedal.gameObject.SetActive (buttons);
			brakePedal.gameObject.SetActive (buttons);
			handbrakeButton.gameObject.SetActive (buttons);
			rightButton.gameObject.SetActive (buttons);
			right2Button.gameObject.SetActive (!buttons);
			leftButton.gameObject.SetActive (buttons);
			direction.gameObject.SetActive (!buttons);
		}else
		{
			// With neither flag set, every listed control is hidden, including the direction wheel
			// object.
			gasPedal.gameObject.SetActive (false);
			brakePedal.gameObject.SetActive (false);
			handbrakeButton.gameObject.SetActive (false);
			rightButton.gameObject.SetActive (false);
			right2Button.gameObject.SetActive (false);
			leftButton.gameObject.SetActive (false);
			direction.gameObject.SetActive (false);
		}
	}

	public void ChangeCameraMode(int v)
	{
		switch (v) {
		// Mode 0 is a perspective orbit clipped to 2.5–37. Modes 1 and 2 use 0.01–1000. Mode 3 is
		// an orthographic orbit with size 10.
		case 0:
			vehicleCamera.mode = VehicleCameraController.Mode.MouseOrbit;
			vehicleCamera.gameObject.GetComponentInChildren<Camera> ().nearClipPlane = 2.5f;
			vehicleCamera.gameObject.GetComponentInChildren<Camera> ().farClipPlane = 37f;
			vehicleCamera.gameObject.GetComponentInChildren<Camera> ().orthographic = false;


			break;
		case 1:
			vehicleCamera.mode = VehicleCameraController.Mode.SmoothFollow;
			vehicleCamera.gameObject.GetComponentInChildren<Camera> ().nearClipPlane = 0.01f;
			vehicleCamera.gameObject.GetComponentInChildren<Camera> ().farClipPlane = 1000f;
			vehicleCamera.gameObject.GetComponentInChildren<Camera> ().orthographic = false;

			break;
		case 2:
			vehicleCamera.mode = VehicleCameraController.Mode.LookAt;
			vehicleCamera.gameObject.GetComponentInChildren<Camera> ().nearClipPlane = 0.01f;
			vehicleCamera.gameObject.GetComponentInChildren<Camera> ().farClipPlane = 1000f;
			vehicleCamera.gameObject.GetComponentInChildren<Camera> ().orthographic = false;

			break;
		case 3:
			vehicleCamera.mode = VehicleCameraController.Mode.MouseOrbit;
			vehicleCamera.gameObject.GetComponentInChildren<Camera> ().nearClipPlane = 0.01f;
			vehicleCamera.gameObject.GetComponentInChildren<Camera> ().farClipPlane = 1000f;
			vehicleCamera.gameObject.GetComponentInChildren<Camera> ().orthographic = true;
			vehicleCamera.gameObject.GetComponentInChildren<Camera> ().orthographicSize = 10;

			break;
		}
	}

	public void OpenSettings()
	{
		panel.SetActive (!panel.activeSelf);
	}

	public void DamageableCar(bool val)
	{
	}

	void LateUpdate () {
		if (!graphicSettings) {
			// Looked up lazily each frame until one is found.
			graphicSettings = FindObjectOfType<bl_AllOptionsPro> ();
		}
		// Reread every frame, so a total banked in Update shows up here on the next frame.
		maxScore = PlayerPrefs.GetFloat ("maxScore");
		// The label is set before speed is refreshed, so it shows the previous frame's rounded
		// speed.
		speedText.text = "Speed: " + speed;
		speed = Mathf.RoundToInt(vehicleTelemetry.target.speed);
	}

	public void Zoom()
	{
		zoomCounter += 1;
		// Successive calls give 10, 20, 30, then 10 again. Distance, min and max are all set
		// equal, which fixes the orbit at that distance.
		float distance = 10f * zoomCounter;

		vehicleViewConfig.viewDistance = distance;
		vehicleCamera.mouseOrbit.distance = distance;
		vehicleCamera.mouseOrbit.maxDistance = distance;
		vehicleCamera.mouseOrbit.minDistance = distance;
			
		if (zoomCounter>2) {
			zoomCounter = 0;
		}
	}

	public void Home()
	{
		SceneManager.LoadScene (0);
	}

	void Update () {

		if (Input.GetKeyDown(KeyCode.Escape)) {
			SceneManager.LoadScene (0);
		}
			
		// While the target car is touching something, the running total is reset each frame and
		// shown in red.
		if (vehicleTelemetry.target.GetComponent<HitControl>().hit) {
			totalScoreText.color = Color.red;
			totalScore = 0;
		} else {

			totalScoreText.color = Color.yellow;
			// Only slip above 18 counts. A slip of 25 adds 7 in that frame.
			score = vehicleTelemetry.GetCombinedTireSlip () > 18 ? vehicleTelemetry.GetCombinedTireSlip () - 18f : 0;
			// Scoring is skipped in any frame where the steer angle is exactly 15.
			if (vehicleTelemetry.target.steerAngle != 15) {
				driftScoreText.text = "Drift Score: " + score.ToString ("n0");
				totalScore += score;

				if (!vehicleTelemetry.target.GetComponent<HitControl> ().hit && score == 0) {
					newScoreText.gameObject.SetActive (false);
					if (totalScore > 0) {
						maxScoreText.text = string.Empty;
						// With no drift and a positive total, t passes 5 after about 101 frames.
						// Then t2 passes 5 after about 51 more, at which point the total is added
						// to the stored maxScore and all counters reset.
						t += 0.05f;
						if (t > 5) {
							t2 += 0.1f;
							maxScoreText.text = "Max Score: " + maxScore.ToString ("n0") + "m. drift";
							if (t2 > 5) {
								PlayerPrefs.SetFloat ("maxScore", (maxScore + totalScore));

								PlayerPrefs.Save ();
								totalScore = 0;
								t = 0;
								newScoreText.text = string.Empty;
								t2 = 0;
							}
						}
					} else {
						// White means no drift score is pending.
						totalScoreText.color = Color.white;
					}
				}

				totalScoreText.text = totalScore.ToString ("n0") + "m. drift";

				lastScore = score;
			}
		}
	}
}
