/*
 * Turns a drag into movement: on each frame the button is held, the game runs and the controller
 * is active, the pointer's pixel motion since the last frame becomes local movement clamped to the
 * camera's view.
 */
using UnityEngine;

public class NewTouchController : MonoBehaviour
{
    bool isActive = true;
    bool isTouching;
    Vector3 lastMousePos;
    float sensitivity = 1;

    void Start()
    {
        try
        {
            // A remote value of 150 gives 1.5; if reading it throws, sensitivity stays 1.
            sensitivity = (float)(FirebaseRemoteConfig.GetValue("touch_sensitivity").DoubleValue / 100);
        }
        catch { }
    }

    public void SetActive(bool on)
    {
        isActive = on;
        isTouching = false;
    }

    void Update()
    {
        if (!isActive || !GameManager.isRunning || !Input.GetMouseButton(0))
        {
            isTouching = false;
            return;
        }

        // The first held frame only records the pointer, so pressing away from the last position
        // does not make the ball jump.
        if (isTouching)
        {
            // Pixels to world units, then kept inside the view; the parent sits at the rig's height.
            Camera cam = Camera.main;
            // With size 8 and a 1920-pixel screen, 16 / 1920 ≈ 0.0083 units per pixel at
            // sensitivity 1.
            float unitsPerPixel = cam.orthographicSize * 2 / Screen.height * sensitivity;
            Vector3 pos = transform.localPosition + (Input.mousePosition - lastMousePos) * unitsPerPixel;
            float halfWidth = cam.orthographicSize * cam.aspect;
            pos.x = Mathf.Clamp(pos.x, -halfWidth, halfWidth);
            pos.y = Mathf.Clamp(pos.y, -cam.orthographicSize, cam.orthographicSize);
            transform.localPosition = pos;
        }
        lastMousePos = Input.mousePosition;
        isTouching = true;
    }
}
