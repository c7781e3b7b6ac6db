// Stand-in for the EVP vehicle physics asset (src/EVP holds two of its files): a plain kinematic car,
// the input, manager, telemetry and camera around it, with the members the scripts call.
using UnityEngine;

namespace EVP
{
	public class VehicleController : MonoBehaviour
	{
		public float steerInput, throttleInput, brakeInput, handbrakeInput;
		public float maxSteerAngle = 35, maxSpeed = 40, acceleration = 8;
		public float steerAngle, speed;

		void FixedUpdate()
		{
			steerAngle = steerInput * maxSteerAngle;
			speed = Mathf.Clamp(speed + (throttleInput - brakeInput - handbrakeInput) * acceleration * Time.deltaTime, 0, maxSpeed);
			transform.Rotate(new Vector3(0, steerAngle * speed * Time.deltaTime / 10, 0));
			transform.position = transform.position + transform.forward * (speed * Time.deltaTime);
		}
	}

	/// <summary>Hands its inputs to its target: the car it sits on, or the one the manager hands it.</summary>
	public class VehicleStandardInput : MonoBehaviour
	{
		public VehicleController target;
		public float forwardInput, reverseInput, steerInput, handbrakeInput;
		public bool ignoreAxis, continuousForwardAndReverse = true;

		void Update()
		{
			if (!target) target = GetComponent<VehicleController>();
			if (!target) return;
			target.throttleInput = forwardInput;
			target.brakeInput = reverseInput;
			target.steerInput = steerInput;
			target.handbrakeInput = handbrakeInput;
		}
	}

	public class VehicleManager : MonoBehaviour
	{
		public VehicleController[] vehicles = new VehicleController[0];
		public int defaultVehicle;
		public VehicleStandardInput standardInput;
		public VehicleTelemetry telemetry;
		public VehicleCameraController cameraController;

		void Start()
		{
			SelectVehicle(defaultVehicle);
		}

		/// <summary>Activates that vehicle alone and hands it to the input, telemetry and camera.</summary>
		public void SelectVehicle(int index)
		{
			for (int i = 0; i < vehicles.Length; i++)
			{
				if (vehicles[i]) vehicles[i].gameObject.SetActive(i == index);
			}
			if (standardInput) standardInput.target = vehicles[index];
			if (telemetry) telemetry.target = vehicles[index];
			if (cameraController) cameraController.target = vehicles[index].transform;
		}
	}

	public class VehicleTelemetry : MonoBehaviour
	{
		public VehicleController target;

		/// <summary>Grows with speed while steering or with the handbrake on.</summary>
		public float GetCombinedTireSlip() => target ? target.speed * (Mathf.Abs(target.steerInput) + target.handbrakeInput) : 0;
	}

	public class VehicleCameraController : MonoBehaviour
	{
		public enum Mode { SmoothFollow, MouseOrbit, LookAt }

		public class MouseOrbit
		{
			public float distance = 10, minDistance = 5, maxDistance = 50;
			public override string ToString() => "distance " + distance + ", min " + minDistance + ", max " + maxDistance;
		}

		public Mode mode = Mode.SmoothFollow;
		public Transform target;
		public MouseOrbit mouseOrbit = new MouseOrbit();

		/// <summary>Follows behind the target at the orbit distance; LookAt stays in place.</summary>
		void LateUpdate()
		{
			if (target && mode != Mode.LookAt) transform.position = target.position + target.rotation * new Vector3(0, 3, -mouseOrbit.distance);
		}
	}

	/// <summary>Drives nothing here: the garage switches it off.</summary>
	public class VehicleRandomInput : MonoBehaviour
	{
	}

	/// <summary>Plays nothing here: there is no sound.</summary>
	public class VehicleAudio : MonoBehaviour
	{
	}
}
