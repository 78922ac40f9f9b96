/*
 * Bobs the object along an axis around its start position and spins it around that axis, both
 * driven by Time.time.
 */
using UnityEngine;


public class PersistentMove : MonoBehaviour {
    public Vector3 axis;
    public float rotationSpeed;
    public float bobbingSpeed;
    public float bobbingHeight;
    protected Vector3 startingPosition;

    void Start () {
        // A near-zero axis becomes up, so that Normalize has a direction to work with.
        if (axis.sqrMagnitude < 0.00001f) axis = Vector3.up;
        axis.Normalize();
        startingPosition = transform.position;
    }
    void FixedUpdate () {
        transform.position = axis * bobbingHeight * Mathf.Sin(bobbingSpeed * Time.time) + startingPosition;
        // The rotation is set absolutely each step, replacing any rotation applied elsewhere.
        transform.rotation = Quaternion.AngleAxis(rotationSpeed * Time.time, axis);
    }
}
