using UnityEngine;
using CnControls;
using UnityStandardAssets.Vehicles.Car;


/// <summary>
/// Passes the on-screen stick to the car each physics step.
/// </summary>
public class CarUserCNControl : MonoBehaviour
{
    public CarController m_Car; // the car controller we want to use

    private void Awake()
    {
        // A car set in advance, as Spawn does, is kept.
        if (m_Car != null) return;
        // get the car controller
        m_Car = GetComponent<CarController>();
        if (m_Car == null){
            m_Car = transform.GetComponentInChildren<CarController>();
        }
    }

    private void FixedUpdate()
    {
        // pass the input to the car!
        float h = CnInputManager.GetAxis("Horizontal");
        float v = CnInputManager.GetAxis("Vertical");
        // The vertical axis drives both accel and footbrake, so pulling back brakes or reverses;
        // the handbrake is never used.
        m_Car.Move(h, v, v, 0f);
    }
}
