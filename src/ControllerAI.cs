/*
 * AI racer controller that, each time callNextPoint runs, aims its CarAIControl at one of the next
 * points picked at random.
 */
using UnityEngine;
using UnityStandardAssets.Vehicles.Car;


public class ControllerAI : TrackController
{
	public CarAIControl ai;
	private void Awake()
	{
		ai = GetComponent<CarAIControl>();
	}
	public void SetTarget(Transform t){
		ai.SetTarget(t);
	}
	public override void callNextPoint () {
		// Random.Range with ints excludes the upper bound, so every index is valid; an empty next
		// list leaves the target unchanged.
		if (next.Count > 0) SetTarget(next[Random.Range(0, next.Count)].transform);
	}
}
