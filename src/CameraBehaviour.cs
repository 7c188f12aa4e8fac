/*
 * Drives the customization camera and the car preview. The static State phase and Vehicle root are
 * shared with the menu and the confirm popup, which read and set them. The Custom coroutines tween
 * the camera first to _1 and then to the part's point (_3 for chasis, _5 for escape, _4 for
 * wheels), and only then set the part phase. FadeAnotherModules opens that part's panel, lock and
 * stat bars. Each FixedUpdate places the first child of Vehicle by phase: pinned at _2 in Close,
 * otherwise 30 units ahead of the camera and spinning. ResetCamera, hooked to button B, snaps
 * everything back to _1.
 */
using UnityEngine;
using System.Collections;

public class CameraBehaviour : MonoBehaviour
{
    public enum Phase
    {
        Close, Far, Chasis, CustomChasis, Escape, CustomEscape,
        Wheels, CustomWheels, BuyChasis, BuyEscape, BuyWheels,
        ConfirmWheels, ConfirmChasis, ConfirmEscape
    }
    
    /// <summary>
    /// Static and shared across scripts. CameraNavigation skips its look-at update during the
    /// Custom phases. ConfirmItem reacts only in the Confirm phases and moves State on to the Buy
    /// phases.
    /// </summary>
    public static Phase State = Phase.Close;
    /// <summary>
    /// Root of the previewed car, and every use here works on its first child. FixedUpdate
    /// dereferences it in every phase, so it must be set while this component runs.
    /// </summary>
    public static Transform Vehicle = null;

    /// <summary>
    /// Seconds for each camera move and rotation tween. The coroutines wait this plus 0.05 s so a
    /// tween has ended before the next step; with the default that is 0.55 s.
    /// </summary>
    public float TimeAnimation = .5f;

    public ConfirmItem ConfButt;
    /// <summary>
    /// NextType is None, Chas, Esc, Wheel in order; from None, each Custom coroutine moves it to its
    /// own part (CustomChasis by ++).
    /// </summary>
    public ConfirmItem.NextType ModuleCh = 0;

    #region ItemsTolistItemsTo

    public BasicButton B;

    public GameObject MainButtons;
    public GameObject Escape;
    public GameObject Chasis;
    public GameObject Wheel;

    public GameObject ResultsVehicle;

    public TextMesh Spec1;
    public TextMesh Spec2;
    public TextMesh Spec3;

    public Transform VehicleStats;

    public TextMesh Titles;
    public GameObject Locks;

    public Transform _1;
    public Transform _2;
    public Transform _3;
    public Transform _4;
    public Transform _5;

    #endregion

    // _3's place at Start; the part phases set _3 30 below it.
    Vector3 _3Start;

    void Start()
    {
        // This check guards only the position move; LookAt toward _2 runs either way.
        if (Vehicle != null)

			transform.position = _1.transform.position;
        transform.LookAt(_2.transform);
        // Paired with the removal in OnDestroy.
        B.onClick += ResetCamera;

        iTween.Init(Titles.gameObject);        
        _3Start = _3.position;
    }

    /// <summary>
    /// Acts only when ModuleCh already names the same part as Changer; with ModuleCh at None
    /// nothing happens. In a matching branch the confirm popup is hidden first and the title is
    /// set. If Locker reports the part not bought, the lock overlay appears and State becomes that
    /// part's Custom phase. The three spec texts then get that part's bars from the car's Customs
    /// component.
    /// </summary>
    public void FadeAnotherModules(string Changer)
    {
		if(ModuleCh == ConfirmItem.NextType.Chas)
		{
			ConfButt.Unactive();
        // A single case, so a Changer string that does not match this branch only hides the
        // confirm popup.
        switch (Changer)
            {
            #region ShowsAndHideChasis
            case "Chasis":
                Chasis.SetActive(true);
                Titles.text = "Chasis";
            
                if (!Locks.GetComponent<Locker>().ChasisBought)
                {
                    Locks.SetActive(true);
                    CameraBehaviour.State = CameraBehaviour.Phase.CustomChasis;
                }
            
                ResultsVehicle.SetActive(true);
                // Tweens the stats block to y 0 in half a second; ResetCamera later snaps it back
                // to _1.
                iTween.MoveTo(VehicleStats.gameObject, iTween.Hash("y", 0, "time", 0.5f));
            
                Spec1.text = CameraBehaviour.Vehicle.GetChild(0).GetComponent<Customs>().VelMaxBar.ToString();
                Spec2.text = CameraBehaviour.Vehicle.GetChild(0).GetComponent<Customs>().AcceBar.ToString();
                Spec3.text = CameraBehaviour.Vehicle.GetChild(0).GetComponent<Customs>().ManeuBar.ToString();
            
                break;
            #endregion
            }
		}
		else
		if(ModuleCh == ConfirmItem.NextType.Esc)
		{
			ConfButt.Unactive();
        switch (Changer)
            {
            #region ShowsAndHideEscape
            case "Escape":
                Escape.SetActive(true);
                Titles.text = "Escape";
            
                if (!Locks.GetComponent<Locker>().EscapeBought)
                {
                    Locks.SetActive(true);
                    CameraBehaviour.State = CameraBehaviour.Phase.CustomEscape;
                }
            
                ResultsVehicle.SetActive(true);
                iTween.MoveTo(VehicleStats.gameObject, iTween.Hash("y", 0, "time", 0.5f));
            
                Spec1.text = CameraBehaviour.Vehicle.GetChild(0).GetComponent<Customs>().DuraBar.ToString();
                Spec2.text = CameraBehaviour.Vehicle.GetChild(0).GetComponent<Customs>().FrictBar.ToString();
                Spec3.text = CameraBehaviour.Vehicle.GetChild(0).GetComponent<Customs>().SteeringBar.ToString();
            
                break;
            #endregion
            }
		}
		else
		if(ModuleCh == ConfirmItem.NextType.Wheel)
		{
			ConfButt.Unactive();
        switch (Changer)
            {
            #region ShowsAndHideWheels
            case "Wheels":
                Wheel.SetActive(true);
                Titles.text = "Wheels";
            
                if (!Locks.GetComponent<Locker>().WheelsBought)
                {
                    Locks.SetActive(true);
                    CameraBehaviour.State = CameraBehaviour.Phase.CustomWheels;
                }
            
                ResultsVehicle.SetActive(true);
                iTween.MoveTo(VehicleStats.gameObject, iTween.Hash("y", 0, "time", 0.5f));
            
                Spec1.text = CameraBehaviour.Vehicle.GetChild(0).GetComponent<Customs>().GripBar.ToString();
                Spec2.text = CameraBehaviour.Vehicle.GetChild(0).GetComponent<Customs>().StabBar.ToString();
                Spec3.text = CameraBehaviour.Vehicle.GetChild(0).GetComponent<Customs>().TractBar.ToString();
            
                break;
            #endregion
            }
		}
    }

    /// <summary>
    /// With ModuleCh at None, the camera first tweens to _1, waits, and steps ModuleCh up to Chas;
    /// the second check then runs in the same call. With ModuleCh already at Chas, only the move to
    /// _3 runs. With any other part, nothing happens. State is Close during the move and Chasis
    /// after it, and FixedUpdate turns Chasis into CustomChasis on its next step.
    /// </summary>
    public IEnumerator CustomChasis()
    { 
		if(ModuleCh == ConfirmItem.NextType.None)
		{
			iTween.MoveTo(gameObject, _1.transform.position, TimeAnimation);
       		iTween.RotateTo(gameObject, _1.transform.eulerAngles, TimeAnimation);
   
        	yield return new WaitForSeconds(TimeAnimation + 0.05f);
			
			++ModuleCh;
		}

		if(ModuleCh == ConfirmItem.NextType.Chas)
		{
		
        // While State is Close, FixedUpdate holds the car at _2 instead of tracking the moving
        // camera.
        CameraBehaviour.State = CameraBehaviour.Phase.Close;
        iTween.MoveTo(gameObject, _3.transform.position, TimeAnimation);
        iTween.RotateTo(gameObject, _3.transform.eulerAngles, TimeAnimation);
   
        yield return new WaitForSeconds(TimeAnimation + 0.05f);
		
		State = Phase.Chasis;
		}
    }

	/// <summary>
	/// Same two steps as CustomChasis with _5 as the target; ModuleCh is set directly to Esc and
	/// the Escape phase is set at the end.
	/// </summary>
	public IEnumerator CustomEscape()
	{
		if(ModuleCh == ConfirmItem.NextType.None)
		{
			iTween.MoveTo(gameObject, _1.transform.position, TimeAnimation);
			iTween.RotateTo(gameObject, _1.transform.eulerAngles, TimeAnimation);
			
			yield return new WaitForSeconds(TimeAnimation + 0.05f);
			
			ModuleCh = ConfirmItem.NextType.Esc;
		}

		if(ModuleCh == ConfirmItem.NextType.Esc)
		{
		
        CameraBehaviour.State = CameraBehaviour.Phase.Close;
        iTween.MoveTo(gameObject, _5.transform.position, TimeAnimation);
        iTween.RotateTo(gameObject, _5.transform.eulerAngles, TimeAnimation);
   
        yield return new WaitForSeconds(TimeAnimation + 0.05f);
		
		State = Phase.Escape;
		}
	}

	/// <summary>
	/// Same pattern with _4 as the target, ModuleCh set to Wheel and the Wheels phase set at the
	/// end.
	/// </summary>
	public IEnumerator CustomWheels()
	{
		if(ModuleCh == ConfirmItem.NextType.None)
		{
			iTween.MoveTo(gameObject, _1.transform.position, TimeAnimation);
        	iTween.RotateTo(gameObject, _1.transform.eulerAngles, TimeAnimation);
   
        	yield return new WaitForSeconds(TimeAnimation + 0.05f);
			
			ModuleCh = ConfirmItem.NextType.Wheel;
		}

		if(ModuleCh == ConfirmItem.NextType.Wheel)
		{
		
        CameraBehaviour.State = CameraBehaviour.Phase.Close;
        iTween.MoveTo(gameObject, _4.transform.position, TimeAnimation);
        iTween.RotateTo(gameObject, _4.transform.eulerAngles, TimeAnimation);
   
        yield return new WaitForSeconds(TimeAnimation + 0.05f);
		State = Phase.Wheels;
		}
	}

    /// <summary>
    /// Hides every part panel, the stats and the locks, and clears the spec texts. It then places
    /// the stats block and the camera at _1 at once, without tweens. ModuleCh keeps its value, so a
    /// following Custom coroutine for that same part skips the move to _1.
    /// </summary>
    void ResetCamera()
    {
        CameraBehaviour.State                               = CameraBehaviour.Phase.Close;
        ConfButt.Unactive();

        Chasis.SetActive(false);
        Wheel.SetActive(false);
        Escape.SetActive(false);

        ResultsVehicle.SetActive(false);

        Spec1.text                                          = "";
        Spec2.text                                          = "";
        Spec3.text                                          = "";

        VehicleStats.transform.position                     = _1.transform.position;

        Locks.SetActive(false);

        transform.position                                  = _1.transform.position;
        transform.eulerAngles                               = _1.transform.eulerAngles;
    }

    /// <summary>
    /// Runs at the physics rate and places the first child of Vehicle for the current State.
    /// </summary>
    void FixedUpdate()
    {
        if (State == Phase.Close)
        {
            // Until the local angles equal this exact vector, the car turns 1 degree per step; it
            // is also held at _2 on every step.
            if (CameraBehaviour.Vehicle.GetChild(0).transform.localEulerAngles != new Vector3(-5.4f, -93.8f, 0f))
            { CameraBehaviour.Vehicle.GetChild(0).Rotate(0, 1, 0); }

            CameraBehaviour.Vehicle.GetChild(0).position = _2.position;
        }

        else if (CameraBehaviour.State == Phase.Chasis)
        {
            RotateVehicle(CameraBehaviour.Vehicle.GetChild(0));
            // RotateVehicle already placed the car here, 30 units along the camera's forward, so
            // it stays in view while the camera tweens.
            CameraBehaviour.Vehicle.GetChild(0).position = transform.position + transform.forward * 30;
            // One-step phase: from the next step on, the CustomChasis branch keeps the spin
            // without moving _3 again.
            CameraBehaviour.State = Phase.CustomChasis;
            // The one-step phases set _3 30 below its place at Start, so the offset does not add up.
            _3.position = _3Start - new Vector3(0, 30, 0);
        }

        else if (CameraBehaviour.State == Phase.CustomChasis)
        {
            // Keeps placing and spinning the car. The Buy and Confirm phases below do the same, so
            // the preview stays in front of the camera while popups are open.
            RotateVehicle(CameraBehaviour.Vehicle.GetChild(0));
            CameraBehaviour.Vehicle.GetChild(0).position = transform.position + transform.forward * 30;
        }

        else if (CameraBehaviour.State == Phase.BuyChasis)
        {
            RotateVehicle(CameraBehaviour.Vehicle.GetChild(0));
            CameraBehaviour.Vehicle.GetChild(0).position = transform.position + transform.forward * 30;
        }

		else if (CameraBehaviour.State == Phase.ConfirmChasis)
		{
			RotateVehicle(CameraBehaviour.Vehicle.GetChild(0));
			CameraBehaviour.Vehicle.GetChild(0).position = transform.position + transform.forward * 30;
		}

        else if (CameraBehaviour.State == Phase.Escape)
        {
            RotateVehicle(CameraBehaviour.Vehicle.GetChild(0));
            CameraBehaviour.Vehicle.GetChild(0).position = transform.position + transform.forward * 30;
            // Same one-step hand-off as Chasis, into CustomEscape.
            CameraBehaviour.State = Phase.CustomEscape;
            _3.position = _3Start - new Vector3(0, 30, 0);
        }

        else if (CameraBehaviour.State == Phase.CustomEscape)
        {
            RotateVehicle(CameraBehaviour.Vehicle.GetChild(0));
            CameraBehaviour.Vehicle.GetChild(0).position = transform.position + transform.forward * 30;
        }

        else if (CameraBehaviour.State == Phase.BuyEscape)
        {
            RotateVehicle(CameraBehaviour.Vehicle.GetChild(0));
            CameraBehaviour.Vehicle.GetChild(0).position = transform.position + transform.forward * 30;
        }

		else if (CameraBehaviour.State == Phase.ConfirmEscape)
		{
			RotateVehicle(CameraBehaviour.Vehicle.GetChild(0));
			CameraBehaviour.Vehicle.GetChild(0).position = transform.position + transform.forward * 30;
		}

        else if (CameraBehaviour.State == Phase.Wheels)
        {
            RotateVehicle(CameraBehaviour.Vehicle.GetChild(0));
            CameraBehaviour.Vehicle.GetChild(0).position = transform.position + transform.forward * 30;
            CameraBehaviour.State = Phase.CustomWheels;
            _3.position = _3Start - new Vector3(0, 30, 0);
        }

        else if (CameraBehaviour.State == Phase.CustomWheels)
        {
            RotateVehicle(CameraBehaviour.Vehicle.GetChild(0));
            CameraBehaviour.Vehicle.GetChild(0).position = transform.position + transform.forward * 30;
        }

        else if (CameraBehaviour.State == Phase.BuyWheels)
        {
            RotateVehicle(CameraBehaviour.Vehicle.GetChild(0));
            CameraBehaviour.Vehicle.GetChild(0).position = transform.position + transform.forward * 30;
        }

		else if (CameraBehaviour.State == Phase.ConfirmWheels)
		{
			RotateVehicle(CameraBehaviour.Vehicle.GetChild(0));
			CameraBehaviour.Vehicle.GetChild(0).position = transform.position + transform.forward * 30;
		}
    }

    /// <summary>
    /// The parameter hides the static Vehicle field, and callers pass the car child. The method
    /// places the car 30 units ahead of the camera and turns it 1 degree about its own Y axis. At
    /// 50 fixed steps a second, that is a full turn in 7.2 s.
    /// </summary>
    void RotateVehicle(Transform Vehicle)
    {
        Vehicle.transform.position = transform.position + transform.forward * 30;
        Vehicle.transform.Rotate(0, 1, 0);
    }	

    /// <summary>
    /// Removes the handler added in Start, so button B no longer calls into this destroyed
    /// component.
    /// </summary>
    void OnDestroy()
    {
        B.onClick -= ResetCamera;
    }
}
