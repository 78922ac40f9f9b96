/*
 * Sets up the player's car at a spawn point. It clones the model saved as SelectedCar, attaches
 * input, a PlayerTrackController and a follow rig to this object, and links CarInfo and the
 * position slider to them. The track controller shares the enemies list and adds itself to it, so
 * the list holds every racer for place sorting and the finish event. Finished and Reset act on
 * components added here, so they need Spawn to have run first.
 */
using UnityEngine;
using UnityStandardAssets.Vehicles.Car;


[RequireComponent(typeof(CarInfo))]
public class PlayerComponentTemplate : MonoBehaviour {
    public GameObject CarModels;
    public Track track;
    public Camera camera;
    public SliderPositionDisplay slider;

    public float difficulty;
    public System.Collections.Generic.List<TrackController> enemies = new System.Collections.Generic.List<TrackController>();

    GameObject SelectModel (int i) {
        // Children of CarModels are indexed in the same order as the saved car number.
        return CarModels.transform.GetChild(i).gameObject;
    }

    public void Spawn (Transform p) {
        GameObject prefab = SelectModel(PlayerPrefs.GetInt("SelectedCar", 0));
        var spawnedCar = GameObject.Instantiate(prefab);
        spawnedCar.transform.position = p.position;
        spawnedCar.transform.rotation = p.rotation;
        spawnedCar.transform.localScale = p.localScale;
        spawnedCar.SetActive(true);

        gameObject.AddComponent<CarUserCNControl>().m_Car = spawnedCar.GetComponent<CarController>();
        var controller = gameObject.AddComponent<PlayerTrackController>();
        controller.cars = enemies;
        controller.cars.Add(controller);
        controller.car = spawnedCar.GetComponent<CarController>();
        controller.track = track;
        GetComponent<CarInfo>().controller = controller;

        slider.car = GetComponent<CarInfo>();

        // This object trails the car closely, so its child points stay placed around it.
        TransformFollowAndSee tl = gameObject.AddComponent<TransformFollowAndSee>();
        tl.position = spawnedCar.transform;
        tl.smoothMove = 1000;
        tl.smoothRotate = 5;

        // A trigger box with a kinematic body lets this object take part in trigger events without
        // being pushed by physics.
        BoxCollider bc = gameObject.AddComponent<BoxCollider>();
        bc.isTrigger = true;

        gameObject.AddComponent<Rigidbody>().isKinematic = true;

        TransformFollowAndSee t = camera.GetComponent<TransformFollowAndSee>();
        if (t == null) t = camera.gameObject.AddComponent<TransformFollowAndSee>();
        // The camera moves to child 0 and looks at child 1, so this object needs at least two
        // children.
        t.position = transform.GetChild(0);
        t.lookAt = transform.GetChild(1);
        t.smoothMove = 170;
        t.smoothRotate = 6;
    }
    public void Finished () {
        GetComponent<CarUserCNControl>().enabled = false;
    }
    public void Reset () {
        GetComponent<PlayerTrackController>().Reset();
    }
}
