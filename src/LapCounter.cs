/*
 * Shows the main car's lap on the attached TextMesh, polling it every quarter second from the
 * first frame.
 */
using UnityEngine;

[RequireComponent(typeof(TextMesh))]
public class LapCounter : MonoBehaviour {
    private TextMesh text;
    private Car car;
    private int lap = -1;
   
    private void Awake() {
        text = GetComponent<TextMesh>();
    }

    // Use this for initialization
    void Start () {
        car = GM.mainCar;
        InvokeRepeating("Verify", 0, 0.25f);
    }

    void Verify() {
        // Because lap starts at -1, the first poll writes the text unless the car also reports -1.
        if (lap != car.lap && lap < GM.laps) {
            text.text = car.lap.ToString();
            lap = car.lap;
        }
    }
}
