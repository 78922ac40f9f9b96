/*
 * Shows a car's progress around the track on a UI slider. Start colors the handle with the car's
 * color and sets the slider maximum to the track length.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Slider))]
public class SliderPositionDisplay : MonoBehaviour
{
  public CarInfo car;

  void Start()
  {
    GetComponent<Slider>().transform.Find("Handle Slide Area").transform.Find("Handle").GetComponent<Image>().color = car.CarColor;
    GetComponent<Slider>().maxValue = car.controller.track.Length;
  }

  void Update()
  {
    float newValue = car.controller.TrackPosition;
    // Within 0.9 of the maximum the slider jumps to 0. Otherwise it eases toward the car's
    // position by 0.7 times deltaTime each frame.
    if (newValue > GetComponent<Slider>().maxValue - 0.9f)
      GetComponent<Slider>().value = 0;
    else
      GetComponent<Slider>().value = Mathf.Lerp(GetComponent<Slider>().value, newValue, 0.7f * Time.deltaTime);
  }
}
