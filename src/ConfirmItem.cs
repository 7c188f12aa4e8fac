/*
 * Shows an accept or cancel popup for a part being previewed on the car. In the three Confirm
 * phases, a click is tested against each button's collider. Cancel calls CustomizeVehicle's Return
 * method for that part. Accept opens the buy popup for a part GhostPrefs marks as not owned, and
 * otherwise stores the part as owned and applies it. After a cancel or an owned accept,
 * ModuleChanger moves the camera to the part queued in MyType or reports the setup as saved, and
 * the popup fades out and deactivates.
 */
using UnityEngine;

public class ConfirmItem : MonoBehaviour 
{
	public InterfaceButtons ButtonsBehaviour;
    public CameraBehaviour ModulesChanger;
    public RotateCameraVehicle RotationCamera;

    public GameObject BuyPopUp;

	public enum NextType { None , Chas, Esc, Wheel}
	/// <summary>
	/// Shared statically; ModuleChanger acts on it once and resets it to None.
	/// </summary>
	public static NextType MyType = NextType.None;

	public Collider Acept, Cancel;
	public Camera MyCam;
	
	void OnEnable()
	{	//Efecto de aparecimiento
		// The scale set in the scene is kept as the target before shrinking to zero, so each
		// enable springs back to it in 0.25 s.
		Vector3 ScaleV = transform.localScale;
		transform.localScale = Vector3.zero;
		iTween.ColorTo(gameObject, iTween.Hash("a", 1, "time", .25f));
		iTween.ScaleTo(gameObject, iTween.Hash("scale", ScaleV, "islocal", true,
		                                        "easetype", iTween.EaseType.spring,
		                                           "time", .25f));
	}
    
	void Update()
	{
		if(Input.GetMouseButtonDown(0))
		{
			// Acept is tested first, so a click that hits both counts as accept.
			if (CameraBehaviour.State == CameraBehaviour.Phase.ConfirmChasis ||
			    CameraBehaviour.State == CameraBehaviour.Phase.ConfirmEscape ||
			    CameraBehaviour.State == CameraBehaviour.Phase.ConfirmWheels)
			{	if (RayImpact(Acept)) ConfirmElement(true);
				else if(RayImpact(Cancel)) ConfirmElement(false);
			}
		}
	}

	void ConfirmElement(bool Confirm)
	{
		if (!Confirm)
		{
			if (CameraBehaviour.State == CameraBehaviour.Phase.ConfirmChasis)
				CustomizeVehicle.ReturnChasis(CameraBehaviour.Vehicle.GetChild(0));
			else if (CameraBehaviour.State == CameraBehaviour.Phase.ConfirmEscape)
				CustomizeVehicle.ReturnEscape(CameraBehaviour.Vehicle.GetChild(0));
			else if (CameraBehaviour.State == CameraBehaviour.Phase.ConfirmWheels)
				CustomizeVehicle.ReturnWheels(CameraBehaviour.Vehicle.GetChild(0));

		}
		else
		{
                // A part stored as 0, or not stored at all, is not owned. The buy popup gets the
                // part type, State moves to the matching Buy phase and this popup fades out. The
                // method returns before ModuleChanger, so MyType keeps its value.
                if (GhostPrefs.GetInt(CustomPart.CustomizedPart, 0) == 0)
                {
                    if (CameraBehaviour.State == CameraBehaviour.Phase.ConfirmChasis)
                    {
                        BuyPopUp.GetComponent<BuyElement>().ThisPart = BuyElement.BuyPart.CHS;
                        CameraBehaviour.State = CameraBehaviour.Phase.BuyChasis;
                    }
                    else if (CameraBehaviour.State == CameraBehaviour.Phase.ConfirmEscape)
                    {
                        BuyPopUp.GetComponent<BuyElement>().ThisPart = BuyElement.BuyPart.ESC;
                        CameraBehaviour.State = CameraBehaviour.Phase.BuyEscape;
                    }
                    else if (CameraBehaviour.State == CameraBehaviour.Phase.ConfirmWheels)
                    {
                        BuyPopUp.GetComponent<BuyElement>().ThisPart = BuyElement.BuyPart.WHL;
                        CameraBehaviour.State = CameraBehaviour.Phase.BuyWheels;
                    }

                    BuyPopUp.SetActive(true);
                    iTween.ColorTo(gameObject, iTween.Hash("a", 0, "time", .25f));
                    Invoke("Unactive", .25f);
                    return;
                }

			#region UsingPartsPrefs
			// Reached only when the stored value is non-zero, so this writes 1 over it. The
			// matching branch then records the part in MyChasis, MyEscape or MyWheels and applies
			// it to the car.
			GhostPrefs.SetInt (CustomPart.CustomizedPart, 1);
			
			if (CameraBehaviour.State == CameraBehaviour.Phase.ConfirmChasis)
			{
				CustomizeVehicle.MyChasis = CustomPart.CustomizedPart;
				CustomizeVehicle.Chasis(CameraBehaviour.Vehicle.GetChild(0), CustomPart.CustomizedPart, false, false);
			}
			else if (CameraBehaviour.State == CameraBehaviour.Phase.ConfirmEscape)
			{
				CustomizeVehicle.MyEscape = CustomPart.CustomizedPart;
				CustomizeVehicle.Escape(CameraBehaviour.Vehicle.GetChild(0), CustomPart.CustomizedPart, false);
			}
			else if (CameraBehaviour.State == CameraBehaviour.Phase.ConfirmWheels)
			{
				CustomizeVehicle.MyWheels = CustomPart.CustomizedPart;
				CustomizeVehicle.Wheels(CameraBehaviour.Vehicle.GetChild(0), CustomPart.CustomizedPart, false);
			}
			#endregion
		}
		// Cancel and owned accept both reach here.
		ModuleChanger();
		iTween.ColorTo(gameObject, iTween.Hash("a", 0, "time", .25f));
		Invoke("Unactive", .25f);
    }

    void ModuleChanger()
    {
		if(MyType == NextType.Chas)
		{
			// StartCoroutine runs CustomChasis up to its first yield before FadeAnotherModules is
			// called. If ModuleCh was None, the coroutine has not advanced it yet, so the panel
			// call does nothing. If it was Chas, State is already Close, and FadeAnotherModules
			// may set CustomChasis before the coroutine sets Chasis.
			StartCoroutine(ModulesChanger.CustomChasis());
			ModulesChanger.FadeAnotherModules("Chasis");
			MyType = NextType.None;
		}
		else if(MyType == NextType.Esc)
		{
			StartCoroutine(ModulesChanger.CustomEscape());
			ModulesChanger.FadeAnotherModules("Escape");
			MyType = NextType.None;
		}
		else if(MyType == NextType.Wheel)
		{
			StartCoroutine(ModulesChanger.CustomWheels());
			ModulesChanger.FadeAnotherModules("Wheels");
			MyType = NextType.None;
		}
        else ButtonsBehaviour.CustomIsSaved();
    }

	public void Unactive()
	{gameObject.SetActive(false); }

	/// <summary>
	/// Tests only _Col against a ray from MyCam through the mouse, up to 30 units, and punches its
	/// scale on a hit.
	/// </summary>
	bool RayImpact(Collider _Col)
	{	Ray MyRay = MyCam.ScreenPointToRay(Input.mousePosition);
		RaycastHit Impact;
		
		if (_Col.Raycast(MyRay, out Impact, 30))
		{	iTween.PunchScale(_Col.gameObject, iTween.Hash("x", .1f, "y", .1f, "islocal", true));
            return true;
        }
        else return false;
    }
}
