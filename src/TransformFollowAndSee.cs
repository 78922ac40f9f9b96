/*
 * Moves this transform smoothly toward a target each physics step. It either matches the target's
 * rotation or turns to face lookAt.
 */
using UnityEngine;

public class TransformFollowAndSee : MonoBehaviour
{
  public Transform position;
  public Transform lookAt;
  public float smoothMove = 2f;
  public float smoothRotate = 2f;

  void FixedUpdate()
  {
    // Each step covers a fraction of the remaining gap, for example 2 * 0.02 = 4 percent, which
    // gives an eased follow.
    transform.position = Vector3.Lerp(transform.position, position.position, smoothMove * Time.deltaTime);
    if (lookAt == null)
    {
      transform.rotation = Quaternion.Lerp(transform.rotation, position.rotation, smoothRotate * Time.deltaTime);
    }
    else
    {
      transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.LookRotation(lookAt.position - transform.position), smoothRotate * Time.deltaTime);
    }
  }
}
