/*
 * Quits the application on Escape. After all Update calls each frame, it orbits the camera around
 * the world origin while the right mouse button is held and moves it along its view direction with
 * the scroll wheel.
 */
using UnityEngine;

public class MoveCamera : MonoBehaviour
{
    float RotateAmount = 5f;
    float ZoomAmount = 5f;
    float MoveAmount = 0.5f;
    float maxZoom = -6f;
    float minZoom = -15f;
    float maxRotate, minRotate, maxMove, minMove;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKey("escape"))
        {
            Application.Quit();
        }
    }

    void LateUpdate()
    {
        OrbitCamera();
    }

    public void OrbitCamera()
    {
        bool keydown = Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl);
        if (Input.GetMouseButton(1) )
        {
            Vector3 pos = Vector3.zero;
            float y_rotate = Input.GetAxis("Mouse X") * RotateAmount;
            float x_rotate = Input.GetAxis("Mouse Y") * RotateAmount;
            // The orbit target is the world origin. Only horizontal mouse movement is applied,
            // because the vertical amount passed is 0.
            OrbitCamera(pos, y_rotate, 0);
        }

        // The scroll axis is scaled by 5, so a scroll reading of 0.1 moves the camera 0.5 units
        // forward along its own facing.
        float z = (Input.GetAxis("Mouse ScrollWheel")) * ZoomAmount;

        transform.Translate(Vector3.forward * z);

    }

    public void OrbitCamera(Vector3 target, float y_rotate, float x_rotate)
    {
        Vector3 angles = transform.eulerAngles;
        // Clearing the roll before rotating keeps the camera level. LookAt then re-aims it at the
        // target after both rotations.
        angles.z = 0;
        transform.eulerAngles = angles;
        transform.RotateAround(target, Vector3.up, y_rotate);
        transform.RotateAround(target, Vector3.left, x_rotate);
        transform.LookAt(target);
    }
}
