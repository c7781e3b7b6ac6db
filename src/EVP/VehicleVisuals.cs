/*
 * Turns the steering wheel model each frame to match the vehicle's current steer angle.
 * RequireComponent makes sure the VehicleController cached in OnEnable exists.
 */
using UnityEngine;

namespace EVP
{
	/// <summary>
	/// Apply visual effects and animations to the vehicle
	/// </summary>
	[RequireComponent(typeof(VehicleController))]
	public class VehicleVisuals : MonoBehaviour
	{
		[Header("Steering wheel")]
		public Transform steeringWheel ;
		public float degreesOfRotation = 420;

		VehicleController m_vehicle;


		void OnEnable()
		{
			m_vehicle = GetComponent<VehicleController>();
		}

		void Update()
		{
			// Steering wheel
			if (steeringWheel != null)
			{
				var angles = steeringWheel.localEulerAngles;
				// At full lock (steerAngle equals maxSteerAngle), z is -210°, half of the 420
				// degrees; the opposite lock gives +210°.
				angles.z = -0.5f * degreesOfRotation * m_vehicle.steerAngle/m_vehicle.maxSteerAngle;
				steeringWheel.localEulerAngles = angles;
			}
		}
}
}
