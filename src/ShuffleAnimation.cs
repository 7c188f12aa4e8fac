/*
 * Spins two rings of child renderers in opposite directions and fades each child by the depth of a
 * point ahead of it. GM.SetPowerUpIcon turns on the camera for the side last touched and turns
 * both cameras off after GM.POWERUP_WAIT. The button uses the main car's power-up if it holds one.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class ShuffleAnimation : MonoBehaviour
{
    public float speed = 1080f;

    public Transform left;
    public Transform right;

    public GameObject camLeft;
    public GameObject camRight;

    public BasicButton button;

    private Vector3 point;
    private Renderer[] list;

    void Awake()
    {
        GM.SetPowerUpIcon += SetPowerUpIcon;
    }

    void OnDestroy()
    {
        GM.SetPowerUpIcon -= SetPowerUpIcon;
    }

    void Start()
    {
        // The fade reference point lies 100 units forward of the left ring and half a unit to the
        // right.
        point = left.position + Vector3.forward * 100f + V3.right * 0.5f;

        List<Renderer> temp = new List<Renderer>(left.childCount + right.childCount);
        foreach (Transform t in left)
        {
            temp.Add(t.renderer);
        }
        foreach (Transform t in right)
        {
            temp.Add(t.renderer);
        }
        list = temp.ToArray();
        temp.Clear();
        temp = null;

        camRight.SetActive(false);
        camLeft.SetActive(false);

        // A tap uses the power-up held, once its shuffle is over.
        button.onClick += () => { if (GM.mainCar.HavePowerUp) GM.mainCar.UsePowerUp(); };
    }

    // Update is called once per frame
    void Update()
    {
        // Alpha is the point's local z times 0.0175, so z = 40 gives 0.7.
        foreach (Renderer rend in list)
        {
            Color c = rend.material.color;
            c.a = rend.transform.InverseTransformPoint(point).z * 0.0175f;
            rend.material.color = c;
        }

        // At 1080 degrees per second, each ring makes three turns a second.
        left.Rotate(0, -speed * Time.deltaTime, 0);
        right.Rotate(0, speed * Time.deltaTime, 0);
    }

    private void SetPowerUpIcon(int index)
    {
        // Coroutines cannot start on an inactive object, so the call is ignored then.
        if (!gameObject.activeInHierarchy)
        {
            return;
        }

        if (GM.lastTouchSide)
        {
            camLeft.SetActive(true);
        }
        else
        {
            camRight.SetActive(true);
        }

        // Stopping the previous wait restarts the timer, so repeated calls keep the camera on
        // until POWERUP_WAIT after the last one.
        StopAllCoroutines();
        StartCoroutine(Anim());
    }

    IEnumerator Anim()
    {
        yield return new WaitForSeconds(GM.POWERUP_WAIT);

        camRight.SetActive(false);
        camLeft.SetActive(false);
    }
}
