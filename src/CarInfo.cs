/*
 * Turns a car's stat levels into CarController tuning when the scene starts. For the player's car,
 * each level is read from saved preferences as the chosen car's base stat plus its bought upgrade
 * grade. A car that has a CarAIControl keeps the values set on the component. Start needs
 * controller and its car to be assigned, and LoadPlayerPrefs runs before the tuning is applied.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using UnityStandardAssets.Vehicles.Car;


public class CarInfo : MonoBehaviour
{
    /// <summary>
    /// Seven colors, picked by the color field through CarColor, so color must be 0 to 6.
    /// </summary>
    public static Color[] colorTable = new Color[] {
        new Color(1, 0, 0),
        new Color(1, 1, 0),
        new Color(0.5f, 0.5f, 0.5f),
        new Color(0, 1, 1),
        new Color(0, 1, 0),
        new Color(0, 0, 1),
        new Color(1, 0, 1),
    };
    public int acceleration;
    public int speed;
    public int suspension;
    public int control;
    public CarDriveType drive;
    public int color;
    public int carModel;
    public Color CarColor {
        get { return colorTable[color]; }
    }
    public TrackController controller;

    private void LoadPlayerPrefs ()
    {
        // AI cars return here, so their inspector stats are used unchanged.
        if (controller.car.GetComponent<CarAIControl>() != null) return;
        controller.car.GetComponent<Rigidbody>().mass = 1200;
        carModel = PlayerPrefs.GetInt("SelectedCar", 0);
        // The base stat written by CarSelectMenu.Commit plus the upgrade grade saved under the
        // "Grade{car}_{grade}" key.
        acceleration = PlayerPrefs.GetInt("Selected" + GradeType.Accel, 0) + PlayerPrefs.GetInt(CarUpgrades.query(carModel, GradeType.Accel), 0);
        speed = PlayerPrefs.GetInt("Selected" + GradeType.Speed, 0) + PlayerPrefs.GetInt(CarUpgrades.query(carModel, GradeType.Speed), 0);
        suspension = PlayerPrefs.GetInt("Selected" + GradeType.Susp, 0) + PlayerPrefs.GetInt(CarUpgrades.query(carModel, GradeType.Susp), 0);
        control = PlayerPrefs.GetInt("Selected" + GradeType.Steer, 0) + PlayerPrefs.GetInt(CarUpgrades.query(carModel, GradeType.Steer), 0);
        drive = (CarDriveType)PlayerPrefs.GetInt("SelectedDrive", 0);
    }

    void Start()
    {
        if (controller == null || controller.car == null) return;
        LoadPlayerPrefs();

        // Each level adds a fixed step: control 3 gives steer help 0.1, acceleration 2 gives
        // torque 2100, speed 1 gives max speed 180, and suspension 2 gives 0.20 distance on every
        // wheel.
        controller.car.SetSteerHelperValue(0.1f * control - 0.2f);
        controller.car.SetMaxTorque(1500 + 300 * acceleration);
        controller.car.SetMaxSpeed(150 + 30 * speed);
        controller.car.GetWheelColliders().ToList().ForEach(x => {
            x.suspensionDistance = 0.10f + 0.05f * suspension;
        });
        controller.car.SetDriveType(drive);
    }
}
