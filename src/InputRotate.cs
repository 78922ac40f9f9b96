/*
 * Spins the object about its local z axis by the horizontal input; ShopManager enables it only on
 * the selected car's base.
 */
using UnityEngine;
using CnControls;
using UnityStandardAssets.Vehicles.Car;


public class InputRotate : MonoBehaviour
{
    public float sense = 0.1f;

    private void FixedUpdate()
    {
        transform.Rotate(0, 0, CnInputManager.GetAxis("Horizontal") * Time.deltaTime * sense);
    }
}
