using UnityEngine;

/// <summary>
/// On the main camera: each frame the camera keeps to the height of targetObject, the role.
/// </summary>
public class CameraFollow : MonoBehaviour
{
    public GameObject targetObject;

    void LateUpdate()
    {
        if (targetObject)
        {
            Vector3 pos = transform.position;
            transform.position = new Vector3(pos.x, targetObject.transform.position.y, pos.z);
        }
    }
}
