using UnityEngine;

public class MouseLook : MonoBehaviour
{
    private float rotY;
    private float rotX;

    public float mouseSensitivity = 100;
    public float clampAngle = 80;

    void Start()
    {
        // Starts from the current angles so the view does not jump on the first frame.
        Vector3 rot = transform.localRotation.eulerAngles;
        rotY = rot.y;
        rotX = rot.x;
    }

    void Update()
    {
        float mouseX = Input.GetAxis("Mouse X");
        float mouseY = -Input.GetAxis("Mouse Y");

        rotY += mouseX * mouseSensitivity * Time.deltaTime;
        rotX += mouseY * mouseSensitivity * Time.deltaTime;

        rotX = Mathf.Clamp(rotX, -clampAngle, clampAngle);
        Quaternion localRotation = Quaternion.Euler(0.0f, rotY, 0.0f);
        // Only yaw is written, to the local rotation that Start read, so a parent's rotation is kept.
        transform.localRotation = localRotation;
    }
}
