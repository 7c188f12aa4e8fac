using UnityEngine;

public class Reconfigure : MonoBehaviour
{
    public Vector3 positionDirection = Vector3.zero;

    void Awake()
    {
        // Moves along positionDirection by how much the landscape aspect (height/width) differs from
        // 0.6666. Example: a 1920x1080 screen gives 0.6666 - 0.5625 ≈ 0.104. Runs once, then removes
        // the component.
        transform.position += positionDirection * (0.6666f - (float)Screen.height / (float)Screen.width);
        Destroy(this);
    }
}
