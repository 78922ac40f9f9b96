/*
 * Spawns a randomly chosen child of CarModels as an AI car at a given transform and wires this
 * object to it. Spawn clones the model, clears its motion, adds a CarAIControl, and adds a
 * ControllerAI to this object holding the AI, car and track. That controller joins the player's
 * enemies and this object's CarInfo, then this object follows the car with a trigger collider and
 * kinematic body.
 */
using UnityEngine;
using UnityStandardAssets.Vehicles.Car;

public class AIControllerTemplate : MonoBehaviour {

	public GameObject CarModels;
	public Track track;
	public SliderPositionDisplay slider;
	public PlayerComponentTemplate player;


	private GameObject SelectModel(int i) {
		return CarModels.transform.GetChild(i).gameObject;
	}


	public void Spawn(Transform p) {
		// Integer Random.Range excludes the upper bound, so three models give index 0, 1 or 2.
		GameObject car = SelectModel(Random.Range(0,CarModels.transform.childCount));
		GameObject spawnedCar = Instantiate(car);
		spawnedCar.transform.position = p.position;
		spawnedCar.transform.rotation = p.rotation;
		spawnedCar.transform.localScale = p.localScale;
		spawnedCar.GetComponent<Rigidbody>().velocity = Vector3.zero;
		spawnedCar.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
		spawnedCar.SetActive (true);
		// cc is the spawned car's CarController; only the AI drives it.
		CarController cc = spawnedCar.GetComponent<CarController> ();
		CarAIControl ai = spawnedCar.AddComponent<CarAIControl>();
		cc.SetTractionControlValue (1f);
		ControllerAI controllerAI = gameObject.AddComponent<ControllerAI>();

		controllerAI.ai = ai;
		controllerAI.car = cc;
		controllerAI.track = track;

		if (player.enemies == null) {
			player.enemies = new System.Collections.Generic.List<TrackController> ();
		}
		player.enemies.Add (controllerAI);
		GetComponent<CarInfo> ().controller = controllerAI;
		slider.car = GetComponent<CarInfo>();
		TransformFollowAndSee followAndSee = gameObject.AddComponent<TransformFollowAndSee>();
		followAndSee.position = spawnedCar.transform;
		followAndSee.smoothMove = 1000f;
		followAndSee.smoothRotate = 5f;

		BoxCollider collider = gameObject.AddComponent<BoxCollider>();
		collider.isTrigger = true;
		Rigidbody r = gameObject.AddComponent<Rigidbody>();
		r.isKinematic = true;
	}



}
