/*
 * Moves a following camera between preset viewpoints, where each index pairs a position with a
 * look-at target; Awake selects index 0.
 */
using UnityEngine;
using System.Collections.Generic;

public class CameraManager : MonoBehaviour {

	public List<Transform> cameraPositions;
	public List<Transform> seePositions;

	public TransformFollowAndSee camera;


	void Awake() {
		camera.position = this.cameraPositions [0];
		camera.lookAt = this.seePositions [0];
	}




	public void Place(int i) {
		camera.position = this.cameraPositions [i];
		camera.lookAt = this.seePositions [i];
	}
}
