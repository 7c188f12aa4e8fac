/*
 * Drives one scrolling column of vehicle parts (chassis, wheels or exhaust) in the customization
 * screen. On start it marks owned and locked items, moves the equipped item to the top of the
 * column, stacks the rest below it, then plays a drop-in animation. Each frame, touch input
 * rotates the vehicle, scrolls the column with clamped inertia, equips a tapped owned item or
 * opens the buy popup for a tapped price box. Equipping swaps the highlighted background texture,
 * applies the part through CustomizeVehicle and reports it to analytics. Several static fields are
 * shared by every column.
 */
using UnityEngine;
using System.Collections;

public class CustomPart : MonoBehaviour
{
    public enum TypeOf
    {
        Chasis,
        Wheels,
        Escape
    }
    /// <summary>
    /// Static, so one part type holds for all columns at once; UnchaseItems and EquipItem use it to
    /// choose the preference key and the CustomizeVehicle call.
    /// </summary>
    public static TypeOf PartType;
    public static Transform PresentItem;
    public GameObject BuyPopUp;
    public Transform MyMoto;

    /// <summary>
    /// Static and never reset here, so only the first column to wake records the vehicle's original
    /// part positions.
    /// </summary>
    private static bool initSetup = false;
    private BuyElement BuyPropieties;
    private float CurrPos;
    private Vector3 CurrentFingerPos;
    private Vector3 CurrentScale;
    private Vector3[] ObjectsPosition;
    private Vector3 inicPos;
    private bool IsSlide;
    private bool BuyCollision;

    public float DivisorLine;
    private int Posisionator;

    public Camera SlideCam;
    public AudioSource PartSound;
    public Collider StaticCollider;
    public Collider MotoCollider;
    public static string CustomizedPart;
    public Texture[] backBW;
    public Texture[] backColor;
    /// <summary>
    /// Background material of the highlighted item; EquipItem reads it to grey out the previous
    /// item, so UnchaseItems must have set it first.
    /// </summary>
    private Material back;
    public Transform parent;
    private Transform itemToEquip;
    public static bool noInteractuate;
    private bool lostOportunity;


    private float fingerForce;
    public float YLimit = 50;
    private Vector3 StartPosition = Vector3.zero;

    void Awake()
    {
        // The parent's starting height becomes the lower clamp for scrolling, with YLimit as the
        // upper one.
        CurrPos = parent.position.y;

        if (!initSetup)
        {
            initSetup = true;
            CustomizeVehicle.GetPartsOriginalPos(MyMoto);
        }
    }

    /// <summary>
    /// Static lock shared by all columns: cleared when a tap starts equipping and set again when
    /// the delayed equip runs, so taps in the 0.1 s gap are ignored.
    /// </summary>
    public static bool canPutTheItem = true;

    void Start()
    {
        // Order matters: ItemOrder makes the equipped item the first child before DistributeItems
        // lays children out by index, and inicPos is read before the animation lifts the column.
        UnchaseItems();
        ItemOrder();
        DistributeItems();

        inicPos = transform.localPosition;
        StartCoroutine(swipeAnimation());
    }

    /// <summary>
    /// Child names are split on '_' with the part key at index 1, and a stored 1 for that key means
    /// owned. Owned items lose the price box; the equipped one gets the colour background picked by
    /// the last character of its texture name ('1' to '3' give backColor 0 to 2), and the other
    /// owned items get their collider on. Unowned items show the price box and have no collider.
    /// </summary>
    public void UnchaseItems()
    {
        foreach (Transform go in transform)
        {
            string[] partes = go.name.Split('_');
            if (partes.Length > 1)
            {
                if (GhostPrefs.GetInt(partes[1]) == 1)
                {
                    string myPart = "MyWheels";
                    switch (PartType)
                    {
                        case TypeOf.Wheels:
                            myPart = "MyWheels";
                            break;
                        case TypeOf.Escape:
                            myPart = "MyEscape";
                            break;
                        case TypeOf.Chasis:
                            myPart = "MyChasis";
                            break;
                    }
                    if (partes[1].Equals(GhostPrefs.GetString(myPart)))
                    {
                        back = go.renderer.material;
                        string aux = back.mainTexture.name;
                        switch (aux[aux.Length - 1])
                        {
                            case '1': back.mainTexture = backColor[0]; break;
                            case '2': back.mainTexture = backColor[1]; break;
                            case '3': back.mainTexture = backColor[2]; break;
                        }
                    }
                    else
                    {
                        go.collider.enabled = true;
                    }
                    go.FindChild("PriceBoxItems").gameObject.SetActive(false);
                }
                else
                {
                    go.collider.enabled = false;
                    go.FindChild("PriceBoxItems").gameObject.SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// Lifts the column 5 units, waits 1.35 s for the chassis column and 0.25 s for the others,
    /// then eases it back to its starting local height in 0.75 s.
    /// </summary>
    public IEnumerator swipeAnimation()
    {
        transform.localPosition += Vector3.up * 5;
        if (name == "cntChasis")
            yield return new WaitForSeconds(1.35f);
        else
            yield return new WaitForSeconds(0.25f);
        iTween.MoveTo(gameObject, iTween.Hash("y", inicPos.y, "easetype", iTween.EaseType.easeOutCirc, "time", 0.75f, "islocal", true));
    }

    /// <summary>
    /// Each child is reset to the same local position, then shifted down by its height plus
    /// DivisorLine per place: with scale 1 and DivisorLine 0.2, children sit at 0, -1.2 and -2.4
    /// from the first.
    /// </summary>
    private void DistributeItems()
    {
        foreach(Transform child in transform)
        {
            child.localPosition = StartPosition;
        }
        Posisionator = 0;
        ObjectsPosition = new Vector3[transform.childCount];

        for (int i = 0; i < transform.childCount; i++)
        {
            Transform ChildItem = transform.GetChild(i);

            ChildItem.position = new Vector3(ChildItem.position.x, ChildItem.position.y + (ChildItem.localScale.y + DivisorLine) * Posisionator, ChildItem.position.z);
            Posisionator--;

            ObjectsPosition[i] = ChildItem.position;
        }
    }

    /// <summary>
    /// Starting at the equipped child, names are renumbered from 4 upward, wrapping to 1 after
    /// childCount, and fields 1 and 2 are kept. With 5 children and the equipped one at index 2,
    /// children 2, 3, 4, 0 and 1 get 4, 5, 1, 2 and 3. Detaching and reattaching them in that order
    /// makes the equipped item the first child. Outside the three custom camera phases, nothing
    /// changes.
    /// </summary>
    private void ItemOrder()
    {
        string value;

        if (CameraBehaviour.State == CameraBehaviour.Phase.CustomChasis)
        {
            value = CustomizeVehicle.MyChasis;
        }
        else if (CameraBehaviour.State == CameraBehaviour.Phase.CustomEscape)
        {
            value = CustomizeVehicle.MyEscape;
        }
        else if (CameraBehaviour.State == CameraBehaviour.Phase.CustomWheels)
        {
            value = CustomizeVehicle.MyWheels;
        }else
        {
            return;
        }

        int pos = 0;

        Transform[] Items = new Transform[transform.childCount];

        for(int i = 0; i < transform.childCount; i++)
        {
            Transform child = transform.GetChild(i);
            string[] partes = child.name.Split('_');
            if(partes[1] == value)
            {
                pos = i;
            }
        }

        int index = 4;
        for(int i = 0; i < Items.Length; i++)
        {
            Transform child = transform.GetChild(pos);
            string[] partes = child.name.Split('_');
            child.name = index + "_" + partes[1]  + "_" + partes[2];
            Items[i] = child;
            pos++;
            index++;

            if(index > transform.childCount) 
                index = 1;
            if (pos == transform.childCount)
                pos = 0;
        }

        foreach (Transform item in Items)
            item.parent = null;
        foreach (Transform item in Items)
            item.parent = transform;
    }

    void Update()
    {
        if (noInteractuate)
            return;

        if (!OptionsController.canInteractuate)
        {
            return;
        }

        if (Input.GetMouseButton(0))
        {
            // A second finger during the press sets lostOportunity, which blocks the buy popup
            // when that press ends.
            if (Input.touchCount > 1)
            {
                lostOportunity = true;
            }

            // A press on the vehicle rotates it; a press on the column's static collider scrolls
            // it by the vertical touch delta times 0.025, clamped between CurrPos and YLimit.
            if (Mouse.hasCollidedFirst(MotoCollider))
            {
                motoRotation(MyMoto);
            }
            else if (Mouse.hasCollided(StaticCollider))
            {
                float velocity = 2.5f;

                float value = Input.GetTouch(0).deltaPosition.y * (0.01f * velocity);
                transform.position += new Vector3(0, value, 0);
                float posY = Mathf.Clamp(transform.position.y, CurrPos, YLimit);
                transform.position = new Vector3(transform.position.x, posY, transform.position.z);
            }
        }
        else if (Input.GetMouseButtonUp(0) && Mouse.GetTouch.currentColl != null && Mouse.GetTouch.distPosMag < 30  && canPutTheItem && !IM.Manager.tm.gameObject.activeSelf)
        {
            // A release counts as a tap only when the touch moved less than 30, a collider was
            // hit, no equip is pending and the object of IM.Manager.tm is inactive.
            Transform theItem = Mouse.GetTouch.currentColl.transform;

            // Only this column's items count, either the item itself or one of its children such
            // as the price box.
            if ((theItem.parent == transform || theItem.parent.parent == transform))
            {
                if (!theItem.name.Equals("PriceBoxItems"))
                {
                    canPutTheItem = false;
                    CustomizeVehicle.SetPartsOriginalPos(MyMoto);
                    itemToEquip = theItem;
                    // Equipping runs 0.1 s later through Invoke, with itemToEquip holding the item
                    // until then.
                    Invoke("equipItem", 0.1f);
                }
                else
                {
                    if (lostOportunity)
                    {
                        return;
                    }
                    OptionsController.canInteractuate = false;
                    // Input is blocked while OnBuyItem waits for the popup's result; PresentItem
                    // is the item that owns the tapped price box.
                    IM.BuyIten += OnBuyItem;

                    PresentItem = theItem.parent;
                    BuyPopUp.SetActive(true);
                }
            }
        }
        else if (Input.GetMouseButtonUp(0))
        {
            if (Mouse.GetTouch.distPosMag >= 30f)
            {
                // A longer drag leaves a vertical inertia of a hundredth of the last touch delta,
                // which SlideForce decays.
                fingerForce = Input.GetTouch(0).deltaPosition.y * 0.01f;
            }
        }
        if (Input.GetMouseButtonUp(0))
        {
            // lostOportunity is cleared on every release, after the tap checks above have read it.
            lostOportunity = false;
        }

        SlideForce();
    }

    /// <summary>
    /// Steps fingerForce 0.01 toward zero, then moves the column by it and clamps the height: from
    /// 0.035 it moves 0.025, 0.015 and 0.005, then stops. At exactly YLimit nothing moves and the
    /// force is kept.
    /// </summary>
    private void SlideForce()
    {
        if (fingerForce == 0 || transform.position.y == YLimit)
            return;

        if (fingerForce > 0)
        {
            if (fingerForce <= 0.01f)
            {
                fingerForce = 0;
            }
            else
            {
                fingerForce -= 0.01f;
            }
        }
        else if (fingerForce < 0)
        {
            if (fingerForce >= -0.01)
            {
                fingerForce = 0;
            }
            else
            {
                fingerForce += 0.01f;
            }
        }
        transform.position += new Vector3(0, fingerForce, 0);
        float posY = Mathf.Clamp(transform.position.y, CurrPos, YLimit);
        transform.position = new Vector3(transform.position.x, posY, transform.position.z);
    }

    /// <summary>
    /// Runs from Invoke; restoring the lock first lets the next tap through.
    /// </summary>
    private void equipItem()
    {
        canPutTheItem = true;
        EquipItem(itemToEquip);
    }

    void motoRotation(Transform moto)
    {
        float value = Input.GetTouch(0).deltaPosition.x;
        // Turns the vehicle about its Y axis opposite to the horizontal finger movement.
        moto.Rotate(0, -value, 0);
    }

    /// <summary>
    /// An empty name means nothing was bought; the handler unsubscribes either way, so each popup
    /// gets one answer.
    /// </summary>
    private void OnBuyItem(string itemName)
    {
        if (!string.IsNullOrEmpty(itemName))
        {
            EquipItem(PresentItem);
        }
        
        IM.BuyIten -= OnBuyItem;
    }

    /// <summary>
    /// Greys the previous highlight with the backBW texture matching its last name character. It
    /// then colours the new item's background with backColor and keeps that material for the next
    /// swap. Last, it applies the part from field 1 of the name and logs field 2 to analytics.
    /// </summary>
    void EquipItem(Transform coll)
    {
        PresentItem = coll;
        string[] partes = coll.name.Split('_');
        string aux = back.mainTexture.name;
        switch (aux[aux.Length - 1])
        {
            case '1': back.mainTexture = backBW[0]; break;
            case '2': back.mainTexture = backBW[1]; break;
            case '3': back.mainTexture = backBW[2]; break;
        }
        back = PresentItem.renderer.material;
        aux = back.mainTexture.name;
        switch (aux[aux.Length - 1])
        {
            case '1': back.mainTexture = backColor[0]; break;
            case '2': back.mainTexture = backColor[1]; break;
            case '3': back.mainTexture = backColor[2]; break;
        }
        string myPart = string.Empty;

        switch (PartType)
        {
            case TypeOf.Wheels:
                myPart = "MyWheels";
                sendOmniture(myPart, partes[1]);
                CustomizeVehicle.Wheels(MyMoto, partes[1], true);
                GA.API.Design.NewEvent("Torneo:Customizar:Ruedas:" + partes[2]);
                break;
            case TypeOf.Escape:
                myPart = "MyEscape";
                sendOmniture(myPart, partes[1]);
                CustomizeVehicle.Escape(MyMoto, partes[1], true);
                GA.API.Design.NewEvent("Torneo:Customizar:Mofles:" + partes[2]);
                break;
            case TypeOf.Chasis:
                myPart = "MyChasis";
                sendOmniture(myPart, partes[1]);
                CustomizeVehicle.Chasis(MyMoto, partes[1], true, false);
                GA.API.Design.NewEvent("Torneo:Customizar:Chasis:" + partes[2]);
                break;
        }

        PartSound.Play();
    }

    /// <summary>
    /// Reports only when the part differs from the one stored under the preference key; EquipItem
    /// calls it before CustomizeVehicle applies the new part.
    /// </summary>
    void sendOmniture(string myPart, string newPart)
    {
        if (AndroidOmniture.instance != null && newPart != GhostPrefs.GetString(myPart))
            AndroidOmniture.instance.SendOmniture("Item:" + newPart);
    }
}
