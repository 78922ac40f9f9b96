// Replacement for the engine maker's vehicle assets (UnityStandardAssets.Vehicles.Car), written
// from the game's calls: it moves cars for real through their Rigidbody's velocity, without a
// physics engine.
using System.Linq;
using UnityEngine;

namespace UnityStandardAssets.Vehicles.Car
{
  public enum CarDriveType { FrontWheelDrive, RearWheelDrive, FourWheelDrive }

  public class CarController : MonoBehaviour
  {
    const float WheelRadius = 0.4f, KmhPerMs = 3.6f, TurnPerMs = 3f, BrakeForce = 20f, Drag = 0.2f, ReverseShare = 0.3f;
    [SerializeField] float m_Topspeed = 150;
    [SerializeField] float m_FullTorqueOverAllWheels = 2500;
    [SerializeField] float m_SteerHelper = 0.6f;
    [SerializeField] float m_TractionControl = 0.5f;
    [SerializeField] CarDriveType m_CarDriveType = CarDriveType.FourWheelDrive;
    float steering, accel, footbrake, handbrake;

    public float MaxSpeed { get { return m_Topspeed; } }
    /// <summary>km/h, whatever the direction.</summary>
    public float CurrentSpeed { get { return GetComponent<Rigidbody>().velocity.magnitude * KmhPerMs; } }
    /// <summary>km/h along the car's heading, negative when reversing.</summary>
    public float CurrentForwardSpeed { get { return Vector3.Dot(GetComponent<Rigidbody>().velocity, transform.forward) * KmhPerMs; } }

    public void SetMaxSpeed(float value) { m_Topspeed = value; }
    public void SetMaxTorque(float value) { m_FullTorqueOverAllWheels = value; }
    public void SetSteerHelperValue(float value) { m_SteerHelper = value; }
    public void SetTractionControlValue(float value) { m_TractionControl = value; }
    public void SetDriveType(CarDriveType value) { m_CarDriveType = value; }
    public WheelCollider[] GetWheelColliders()
    {
      return transform.Cast<Transform>().Select(t => t.GetComponent<WheelCollider>()).Where(w => w).ToArray();
    }

    /// <summary>Inputs for the next physics step; the last call before it counts.</summary>
    public void Move(float steering, float accel, float footbrake, float handbrake)
    {
      this.steering = Mathf.Clamp(steering, -1, 1);
      this.accel = Mathf.Clamp01(accel);
      this.footbrake = -Mathf.Clamp(footbrake, -1, 0);
      this.handbrake = Mathf.Clamp01(handbrake);
    }

    /// <summary>Accel pushes by torque over mass (less for two driven wheels without traction
    /// control) up to top speed; footbrake slows, then reverses; handbrake only stops; steering
    /// turns more the faster the car goes, and the steer helper turns the motion with the heading.</summary>
    void FixedUpdate()
    {
      var body = GetComponent<Rigidbody>();
      float dt = Time.deltaTime, top = m_Topspeed / KmhPerMs;
      float speed = Vector3.Dot(body.velocity, transform.forward);
      float grip = m_CarDriveType == CarDriveType.FourWheelDrive ? 1 : 0.5f + 0.5f * Mathf.Clamp01(m_TractionControl);
      float push = m_FullTorqueOverAllWheels / WheelRadius / body.mass * dt;
      speed += accel * push * grip;
      if (footbrake > 0 && speed > 0 || handbrake > 0) speed = Mathf.Sign(speed) * Mathf.Max(0, Mathf.Abs(speed) - BrakeForce * dt);
      else if (footbrake > 0) speed -= footbrake * push * grip;
      else if (accel == 0) speed -= speed * Drag * dt;
      speed = Mathf.Clamp(speed, -top * ReverseShare, top);
      transform.rotation = Quaternion.AngleAxis(steering * TurnPerMs * speed * dt, Vector3.up) * transform.rotation;
      Vector3 along = transform.forward * speed;
      Vector3 drift = body.velocity.sqrMagnitude > 0 ? body.velocity.normalized * Mathf.Abs(speed) : along;
      body.velocity = Vector3.Lerp(drift, along, 0.5f + m_SteerHelper);
    }
  }

  public class CarAIControl : MonoBehaviour
  {
    const float FullSteerAngle = 30, SlowAngle = 60;
    CarController m_CarController;
    Transform m_Target;

    void Awake() { m_CarController = GetComponent<CarController>(); }

    public void SetTarget(Transform target) { m_Target = target; }

    /// <summary>Steers toward the target and accelerates, slower through sharp turns; brakes
    /// with no target.</summary>
    void FixedUpdate()
    {
      if (m_Target == null) { m_CarController.Move(0, 0, -1, 1); return; }
      Vector3 to = m_Target.position - transform.position, f = transform.forward;
      float angle = Mathf.Rad2Deg * (float)System.Math.Atan2(f.z * to.x - f.x * to.z, f.x * to.x + f.z * to.z);
      m_CarController.Move(Mathf.Clamp(angle / FullSteerAngle, -1, 1), Mathf.Abs(angle) > SlowAngle ? 0.3f : 1, 0, 0);
    }
  }
}
