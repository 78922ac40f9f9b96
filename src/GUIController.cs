/*
 * Race HUD whose setters push speed, track progress, lap, place and best time into UI widgets.
 * When a setter's widget is unassigned, it stores its value, if it has one, and updates nothing.
 */
using UnityEngine;
using UnityEngine.UI;


public class GUIController : MonoBehaviour
{
    private int laps;
    private int maxLaps;
    private int place;
    private int maxPlace;
    public Slider speedSlider;
    public Slider positionSlider;
    public Text placeText;
    public Text lapsText;
    public Text bestTimeText;

    public float MaxSpeed {
        set {
            if (speedSlider == null) return;
            // The slider tops out at 60 percent of the car's max speed; for example, 150 gives a
            // slider max of 90.
            speedSlider.maxValue = value * 0.6f;
        }
    }
    public float Speed {
        set {
            if (speedSlider == null) return;
            speedSlider.value = value;
        }
    }
    public int MaxLaps {
        get { return maxLaps; }
        set {
            maxLaps = value;
            if (lapsText == null) return;
            // Laps and MaxLaps both redraw the same "laps / max" text, so either can be set first.
            lapsText.text = Laps.ToString() + " / " + MaxLaps.ToString();
        }
    }
    public int Laps {
        get { return laps; }
        set {
            laps = value;
            if (lapsText == null) return;
            lapsText.text = Laps.ToString() + " / " + MaxLaps.ToString();
        }
    }
    public int MaxPlace {
        get { return maxPlace; }
        set {
            maxPlace = value;
            if (placeText == null) return;
            // Place and MaxPlace share this text in the same way.
            placeText.text = Place.ToString() + " / " + MaxPlace.ToString();
        }
    }
    public int Place {
        get { return place; }
        set {
            place = value;
            if (placeText == null) return;
            placeText.text = Place.ToString() + " / " + MaxPlace.ToString();
        }
    }
    public float Position {
        set {
            if (positionSlider == null) return;
            positionSlider.value = value;
        }
    }
    public float MaxPosition {
        set {
            if (positionSlider == null) return;
            positionSlider.maxValue = value;
        }
    }
    public float BestTime {
        set {
            if (bestTimeText == null) return;
            // Seconds become [h:]mm:ss.hh, with hours shown only when nonzero. For example, 75.5
            // gives 0 hours, 1 minute, 15 seconds and 50 hundredths, so "01:15.50".
            int hours = (int)value / 3600;
            int minutes = (int)value / 60 % 60;
            int seconds = (int)value % 60;
            int hundredths = (int)((value - Mathf.FloorToInt(value)) * 100);
            bestTimeText.text = (hours != 0 ? hours.ToString() + ":" : string.Empty) + minutes.ToString("D2") + ":" + seconds.ToString("D2") + "." + hundredths.ToString("D2");
        }
    }
}
