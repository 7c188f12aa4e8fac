/*
 * Drives a three-step multiplayer menu made of child panels "TypeConnection", "TypeGame" and
 * "JoinCharracters". Update reads clicks for the current step by raycasting against that step's
 * button colliders. A matching coroutine then cross-fades to the next panel and advances
 * MultState.
 */
using UnityEngine;
using System.Collections;

public class MultiplayerConnection : MonoBehaviour
{
    [HideInInspector]
    public Propieties MultState;

    public enum Propieties { TypeConnection, TypeGame, JoinCharracters};

    public Camera IfaceCam;

    public Collider btnWiFi, btnBluetooth, btnJoinGame, btnCreateGame;


    void Update()
    {
        // Clicks are checked only on the frame the button goes down, so holding it does not fire
        // again.
        if (Input.GetMouseButtonDown(0))
        {
            if (MultState == Propieties.TypeConnection)
            {
                if(RaycastImpact(btnWiFi))
                {
                    StartCoroutine(Connection("WiFi"));
                }
                else if (RaycastImpact(btnBluetooth))
                {
                    StartCoroutine(Connection("Bluetooth"));
                }
            }
            else if (MultState == Propieties.TypeGame)
            {
                if (RaycastImpact(btnJoinGame))
                {
                    StartCoroutine(TypeOfGame("Join"));
                }
                else if (RaycastImpact(btnCreateGame))
                {
                    StartCoroutine(TypeOfGame("Create"));
                }
            }
        }
    }

    IEnumerator Connection(string Conn)
    {
        // The state advances before the fade, so a click during the 0.25-second fade is already
        // routed to the next panel's buttons.
        MultState = Propieties.TypeGame;
        Transform TypeConnection = transform.FindChild("TypeConnection");
        Transform TypeGame = transform.FindChild("TypeGame");

        foreach (Transform Son in TypeConnection)
        {
            iTween.ColorTo(Son.gameObject, iTween.Hash("a", 0, "time", 0.25f));
        }
        TypeGame.gameObject.SetActive(true);
        foreach (Transform Son in TypeGame)
        {
            // Each new child is reset to fully transparent white so its fade starts from
            // invisible.
            Son.renderer.material.color = new Color(1, 1, 1, 0);
            iTween.ColorTo(Son.gameObject, iTween.Hash("a", 1, "time", 0.25f));
        }
        // Waiting the same 0.25 seconds as the tweens lets the fade-out finish before the old
        // panel is disabled.
        yield return new WaitForSeconds(0.25f);
        TypeConnection.gameObject.SetActive(false);
    }

    IEnumerator TypeOfGame(string Type)
    {
        // Same cross-fade as Connection, from TypeGame to JoinCharracters.
        MultState = Propieties.JoinCharracters;
        Transform TypeGame = transform.FindChild("TypeGame");
        Transform JoinCharracters = transform.FindChild("JoinCharracters");

        foreach (Transform Son in TypeGame)
        {
            iTween.ColorTo(Son.gameObject, iTween.Hash("a", 0, "time", 0.25f));
        }
        JoinCharracters.gameObject.SetActive(true);
        foreach (Transform Son in JoinCharracters)
        {
            Son.renderer.material.color = new Color(1, 1, 1, 0);
            iTween.ColorTo(Son.gameObject, iTween.Hash("a", 1, "time", 0.25f));
        }
        yield return new WaitForSeconds(0.25f);
        TypeGame.gameObject.SetActive(false);
    }

    bool RaycastImpact(Collider _Col)
    {
        RaycastHit Hit;
        Ray ray = IfaceCam.ScreenPointToRay(Input.mousePosition);
        // A button counts as hit only if the ray from IfaceCam through the mouse position reaches
        // its collider within 20 units.
        if(_Col.Raycast(ray, out Hit,20))
        {
            return true;
        }
        return false;
    }

}
