/*
 * Upgrade shop for owned cars. It keeps one CarUpgrades per car, loaded from and saved to
 * PlayerPrefs, and draws the selected car's stars as base stat plus grade. Selection is passed to
 * ShopManager, where a cost of -1 marks an owned car, and NextCar and PrevCar skip any car whose
 * cost is positive. Upgrade spends ShopManager money and raises a grade by one, up to a cap of 2.
 * Commit stores the chosen car and its base stats for CarInfo to read in the race.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;


/// <summary>
/// Holds four upgrade grades, one per GradeType, which the menu keeps between 0 and 2.
/// </summary>
public struct CarUpgrades {
    /// <summary>
    /// Maps a GradeType to its field; any other value reads as -1, and writes to it are ignored.
    /// Because grades is an array, grades[car][type] = v changes the stored element rather than a
    /// copy.
    /// </summary>
    public int this[GradeType t] {
        get {
            switch (t) {
                case GradeType.Speed: return spdUpgrade;
                case GradeType.Accel: return accUpgrade;
                case GradeType.Susp: return susUpgrade;
                case GradeType.Steer: return strUpgrade;
                default: return -1;
            }
        }
        set {
            switch (t) {
                case GradeType.Speed: spdUpgrade = value; break;
                case GradeType.Accel: accUpgrade = value; break;
                case GradeType.Susp: susUpgrade = value; break;
                case GradeType.Steer: strUpgrade = value; break;
            }
        }
    }

    public int spdUpgrade;
    public int accUpgrade;
    public int susUpgrade;
    public int strUpgrade;

    /// <summary>
    /// Builds the PlayerPrefs key; for example, car 1 with Accel gives "Grade1_Accel".
    /// </summary>
    public static string query (int car, GradeType grade) {
        return "Grade" + car.ToString() + "_" + grade.ToString();
    }
}

public class CarSelectMenu : MonoBehaviour {
    public ShopManager manager;
    private CarUpgrades[] grades;
    private int selectedCar;

    public StarLikeDisplay acc, spd, sus, str;
    public Text money, name;
    public Text[] upgradeCosts;
    public Button[] gradeButtons;

    public void ShowCar() {
        acc.Value = manager.cars[selectedCar].info.acceleration + grades[selectedCar][GradeType.Accel];
        spd.Value = manager.cars[selectedCar].info.speed + grades[selectedCar][GradeType.Speed];
        sus.Value = manager.cars[selectedCar].info.suspension + grades[selectedCar][GradeType.Susp];
        str.Value = manager.cars[selectedCar].info.control + grades[selectedCar][GradeType.Steer];
        money.text = manager.MoneyCount.ToString();
        name.text = manager.cars[selectedCar].name;
        // Indices 0 to 3 are cast to GradeType and follow the order of upgradeCosts and
        // gradeButtons. A grade of 2 is the cap, so its cost and button are hidden.
        for (int i = 0; i < 4; i++){
            if (grades[selectedCar][(GradeType)i] == 2){
                upgradeCosts[i].gameObject.SetActive(false);
                gradeButtons[i].gameObject.SetActive(false);
            } else {
                upgradeCosts[i].gameObject.SetActive(true);
                upgradeCosts[i].text = evaluateNextCost((GradeType)i).ToString();
                gradeButtons[i].gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Cost of the next step: grade 0 costs 2000, grade 1 costs 5000, and -1 means the grade is
    /// capped.
    /// </summary>
    public int evaluateNextCost (GradeType grade) {
        if (grades[selectedCar][grade] == 0) return 2000;
        if (grades[selectedCar][grade] == 1) return 5000;
        return -1;
    }

    int _getQuery (int car, GradeType grade) {
        return PlayerPrefs.GetInt(CarUpgrades.query(car, grade), 0);
    }
    void _setQuery (int value, int car, GradeType grade) {
        grades[car][grade] = value;
        PlayerPrefs.SetInt(CarUpgrades.query(car, grade), value);
    }

    public void RewardMoney () {
        AdsLevel.ShowAwardedAd(_onRewardMoney);
    }
    void _onRewardMoney () {
        manager.MoneyCount += 1000;
        ShowCar();
    }

    void OnEnable () {
        manager.Show();
        // NextCar below draws with these zeroed grades before the saved ones are loaded; the final
        // ShowCar then shows the real values.
        grades = new CarUpgrades[manager.cars.Length];
        selectedCar = 0;
        // Starting from index 0, this moves to the next owned car, wrapping back to 0 if that is
        // the only one.
        NextCar();
        for (int i = 0; i < 4; i++){
            GradeType grade = (GradeType)i;
            // The copy in grade keeps each lambda on its own index instead of the loop variable.
            // Listeners of an earlier opening are dropped, so one click upgrades once.
            gradeButtons[i].onClick.RemoveAllListeners();
            gradeButtons[i].onClick.AddListener(() => Upgrade(grade));
        }
        for (int car = 0; car < manager.cars.Length; car++)
            for (int grade = 0; grade < 4; grade++){
                grades[car][(GradeType)grade] = _getQuery(car, (GradeType)grade);
                if (grades[car][(GradeType)grade] == 2) gradeButtons[grade].gameObject.SetActive(false);
            }
        ShowCar();
    }
    public void NextCar () {
        manager.SelectedCar = selectedCar;
        manager.NextCar();
        // At least one car must have a cost of 0 or less, or this loop does not end.
        while (manager.cars[manager.SelectedCar].cost > 0)
            manager.NextCar();
        selectedCar = manager.SelectedCar;
        ShowCar();
    }
    public void PrevCar () {
        manager.SelectedCar = selectedCar;
        manager.PrevCar();
        while (manager.cars[manager.SelectedCar].cost > 0)
                manager.PrevCar();
        selectedCar = manager.SelectedCar;
        ShowCar();
    }
    public void Upgrade (GradeType type) {
        int cost = evaluateNextCost(type);
        // A capped grade gives cost -1 and is rejected, as is a price above the current money.
        if (cost > 0 && manager.MoneyCount >= cost){
            manager.MoneyCount -= cost;
            _setQuery(grades[selectedCar][type] + 1, selectedCar, type);
        }
        ShowCar();
    }
    public void Commit(){
        PlayerPrefs.SetInt("SelectedCar", selectedCar);
        // Only base stats are stored here; CarInfo adds the saved upgrade grade when it loads
        // them.
        PlayerPrefs.SetInt("Selected" + GradeType.Accel, manager.cars[selectedCar].info.acceleration);
        PlayerPrefs.SetInt("Selected" + GradeType.Speed, manager.cars[selectedCar].info.speed);
        PlayerPrefs.SetInt("Selected" + GradeType.Susp, manager.cars[selectedCar].info.suspension);
        PlayerPrefs.SetInt("Selected" + GradeType.Steer, manager.cars[selectedCar].info.control);
        PlayerPrefs.SetInt("SelectedDrive", (int)manager.cars[manager.SelectedCar].info.drive);
    }
}
