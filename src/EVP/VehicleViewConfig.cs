/*
 * Camera settings for one vehicle, kept as plain fields with no logic of their own. GameManager
 * reads them from the spawned car and overwrites viewDistance when zooming.
 */
using UnityEngine;

namespace EVP
{
	/// <summary>
	/// Vehicle view configuration for VehicleCameraController
	/// </summary>
	public class VehicleViewConfig : MonoBehaviour
	{
		public Transform lookAtPoint;
		public Transform driverView;

		public float viewDistance = 10.0f;
		public float viewHeight = 3.5f;
		public float viewDamping = 3.0f;
		public float viewMinHeight;

		public float viewMinDistance = 3.8f;
	}
}
