/*
 * Classifies, in the editor, whether other lies left, right, behind or in front of this object and
 * draws a colored line to it, with extra spheres when it is nearly straight ahead or behind and
 * when it is close.
 */
using UnityEngine;

[ExecuteInEditMode]
public class TestDirection : MonoBehaviour {

    public Transform other;

#region private
    private enum Side
    {
        left, right, back, front
    }

    private Side side;

   
#endregion

    void OnDrawGizmos()
    {
        if (!other)
            return;

        // Local space makes the test relative to this object's facing; normalizing lets the
        // components be compared with fixed thresholds.
        Vector3 dir = transform.InverseTransformPoint(other.position).normalized;


        // The larger of the local x and z components decides the side; ties go to the front/back
        // branch, and y is ignored.
        if (Mathf.Abs(dir.x) > Mathf.Abs(dir.z))
        {
            if (dir.x < 0)
                side = Side.left;
            else
                side = Side.right;
        }
        else
        {
            if (dir.z < 0)
                side = Side.back;
            else
                side = Side.front;
        }

        float dist = Vector3.Distance(transform.position, other.position);

        switch (side)
        {
            case Side.left :
                Gizmos.color = Color.blue;
                break;
            case Side.right:
                Gizmos.color = Color.red;
                break;
            case Side.back :
                Gizmos.color = Color.yellow;
                if(dir.z < -.975f)
                    Gizmos.DrawSphere(transform.position - transform.forward, .2f);
                // Within 5 units, behind or in front adds a larger sphere above the object; left
                // or right never does.
                if (dist < 5)
                    Gizmos.DrawSphere(transform.position + transform.up, .3f);
                break;
            case Side.front:
                Gizmos.color = Color.green;
                if (dir.z > .975f)
                    Gizmos.DrawSphere(transform.position + transform.forward, .2f);
                if (dist < 5)
                    Gizmos.DrawSphere(transform.position + transform.up, .3f);
                break;
        }

        Gizmos.DrawLine(transform.position, other.position);
    }
}
