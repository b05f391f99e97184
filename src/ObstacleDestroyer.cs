/*
 * Destroys an obstacle's root, two parents up, when its child tagged ObsDestroyer enters this
 * trigger.
 */
using UnityEngine;

public class ObstacleDestroyer : MonoBehaviour {

    void OnTriggerEnter(Collider collision)
    {
        if (collision.gameObject == null)
            return;
        if (collision.gameObject.CompareTag("ObsDestroyer"))
            Object.DestroyObject(collision.transform.parent.parent.gameObject);
    }

}
