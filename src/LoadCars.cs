/*
 * Prepares every car in GM.cars at Start, so it relies on GameplayManager.Awake having filled that
 * array. It copies speed, acceleration and turbo values from each car's properties into the Car
 * and builds its model: the main car through the customization and character selection loaders,
 * the others from their own chassis, exhaust, wheel and character settings. The night flag comes
 * from the cup track in Cups mode, otherwise from the current circuit, and is false when there is
 * none.
 */
using UnityEngine;

public class LoadCars : MonoBehaviour {
	
	void Start () {
        Car[] cars = GM.cars;
        foreach (Car c in cars)
		{
            VehicleProperties prop = c.properties;
			//Engine
			c.maxVel = prop.speed;
			c.force = prop.acceleration;
			//Fim Engine
			
			//Turbo
			c.turboVel = prop.turboSpeed;
			c.turboForce = prop.turboAcceleration;
			//Fim Turbo

            Transform moto = c.transform.FindChild("BasicMoto");

            if (c == GM.mainCar)
            {
                RaceCharracterSelection.CharracterName = c.properties.character;
                CustomizeVehicle.LoadCustom(moto, GT.Game == GT.TypeGame.Cups ? CupsManager.InfoTrack.night : (GM.currentCircuit != null ? GM.currentCircuit.night : false));
                c.anim = RaceCharracterSelection.LoadCharracter(moto, c.properties.character);
            }
            else
            {
                LoadVehicle.LoadCustom(moto, prop.chasis, prop.escape, prop.wheels, GT.Game == GT.TypeGame.Cups ? CupsManager.InfoTrack.night : (GM.currentCircuit != null ? GM.currentCircuit.night : false));
                c.anim = LoadCharracter(moto, prop.character);
            }
        }
    }

    /// <summary>
    /// Instantiates the character's Resources prefab, returning null when no GameObject results,
    /// and wraps it in a parent placed at the model's MasterPivot so that point becomes the local
    /// origin; the parent then sits at the bike's pivot_master position at half scale with a fixed
    /// rotation.
    /// </summary>
    public static Animation LoadCharracter(Transform Moto, string name)
    {
        Transform pivot = Moto.FindChild("pivot_master");
        GameObject modelLoaded = Instantiate(Resources.Load("Charracters/" + name + "_Gameplay")) as GameObject;
        if (modelLoaded == null)
        {
            return null;
        }
        Transform pivotCharracter = modelLoaded.transform.FindChild("MasterPivot");
        GameObject parentCharracter = new GameObject("Charracter_" + name);
        parentCharracter.transform.position = pivotCharracter.position;
        parentCharracter.transform.rotation = pivotCharracter.rotation;
        modelLoaded.transform.parent = parentCharracter.transform;
        parentCharracter.transform.parent = Moto;
        parentCharracter.transform.localPosition = pivot.localPosition;
        parentCharracter.transform.localScale /= 2;
        parentCharracter.transform.localEulerAngles = new Vector3(270, 90, 0);
        return modelLoaded.animation;
    }
}
