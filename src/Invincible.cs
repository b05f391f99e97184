/*
 * Shows the invincibility label on request and hides it on any frame where SdkManager.isInvinCible
 * is false.
 */
using UnityEngine;

public class Invincible : MonoBehaviour
{
    public static Invincible _instance;
    public GameObject label;

    void Awake()
    {
        _instance = this;
    }

    void Update()
    {
        if (!SdkManager.isInvinCible)
            label.SetActive(false);
    }

    public void ShowinvincibleLabel()
    {
        label.SetActive(true);
    }
}
