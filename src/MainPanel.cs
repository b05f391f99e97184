/*
 * Exposes the menu's bt_invincible through a static _instance set in Awake.
 */
using UnityEngine;

public class MainPanel : MonoBehaviour
{
    public static MainPanel _instance;
    public GameObject bt_invincible;

    void Awake()
    {
        _instance = this;
    }
}
