/*
 * Spawns the vehicle prefab at index choosen at the spawn point during Awake and puts the new
 * instance in the manager's first vehicle slot.
 */
using UnityEngine;

public class SpawnVehicles : MonoBehaviour {

	public EVP.VehicleManager manager;
	public EVP.VehicleController activeCar;
	public EVP.VehicleController[] vehicles = new EVP.VehicleController[0];
	public int choosen = 0;
	public GameObject spawnPoint;

	void Awake()
    {
		activeCar = Instantiate(vehicles[choosen], spawnPoint.transform.position, spawnPoint.transform.rotation);
		manager.vehicles[0] = activeCar;
	}

	void Start () {
	
	}

	void Update () {
	
	}
}
