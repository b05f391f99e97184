/*
 * Moves its object up at the set speed while GameManager.isRunning, resets it to its Awake
 * position, widens the main camera to the full screen, and starts obstacles whose trigger enters
 * its collider.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{
    float speed;
    Vector3 startPos;

    void Awake()
    {
        startPos = transform.position;
    }

    void Update()
    {
        if (GameManager.isRunning)
            transform.position += Vector3.up * speed * Time.deltaTime;
    }

    public void setSpeed(float s)
    {
        speed = s;
    }

    public void resetCamera()
    {
        transform.position = startPos;
    }

    public void SetCameraAfterPurchase()
    {
        Camera.main.rect = new Rect(0, 0, 1, 1);
    }

    // A moving obstacle starts once its trigger comes into view.
    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Trig"))
            other.transform.parent.GetComponent<Obstacle>().TriggerMotion();
    }
}
