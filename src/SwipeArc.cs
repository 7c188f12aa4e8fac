/*
 * Draws an editor gizmo fan of itens spheres in the object's Y–Z plane, shaded blue to red, and
 * logs the time when a press starts on its collider.
 */
using UnityEngine;

public class SwipeArc : MonoBehaviour
{
    public float min;
    public float separationY = 1;
    public float separationX = 1;
    public int itens = 10;
    public float angle = 180;
    public float normal = 100;
    // Update is called once per frame
    void Update()
    {
        if (Mouse.State == Mouse.States.startPress && Mouse.hasCollided(collider))
        {
            Debug.Log(Time.time);
        }
    }

    void OnDrawGizmos()
    {
        // With min 10, normal 100, angle 180 and itens 10: deltaMin is 10, delta is (180-10)/10 =
        // 17, so spheres sit at 10, 27, … 163 degrees.
        float deltaMin = min * normal * .01f;

        float delta = (angle - deltaMin) / itens;
        for (int i = 0; i < itens; i++)
        {
            float cos = Mathf.Cos((delta * i + min) * Mathf.Deg2Rad);
            float sen = Mathf.Sin((delta * i + min) * Mathf.Deg2Rad);


            Gizmos.color = Color.Lerp(Color.blue, Color.red, (float)i / itens);
            Gizmos.DrawSphere(transform.position + new Vector3(0, cos * separationY, sen * separationX), .1f);
        }
    }
}
