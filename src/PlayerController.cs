/*
 * Controls the player ball. Touching an Enemy-tagged object while the game runs and invincibility
 * is off ends the game, and the hit obstacle's j may first raise the level generator's best
 * height. gameOverAnimation then plays effects and may show an interstitial. It also hides the
 * ball and spawns a fractured copy whose pieces inherit the ball's velocity. setActive(true)
 * removes that copy and puts the ball back. Obstacle writes gamesGoldCount and gamesLabel.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using EZCameraShake;
using DG.Tweening;

public class PlayerController : MonoBehaviour {

    public CameraShakeInstance _cameraShake;

    public int colorType;

    public Material[] playerMaterials;
    public GameObject fracturedBallPref;
    public GameObject flatTrail;
    public GameObject sprayParticle1, sprayParticle2;
    private GameObject fracturedBall;


    /// <summary>
    /// Set in Awake, so the last instance to wake is the one held here.
    /// </summary>
    public static PlayerController _instance;
    public GameObject invinCibleEffect;

    
    public Text gamesLabel;

    [HideInInspector]
    public int gamesGoldCount;
   
    public NewTouchController touchController;

    private void Awake()
    {
        _instance = this;
    }

    /// <summary>
    /// 1 hides the flat trail, 2 hides both spray particles, and any other value changes nothing.
    /// </summary>
    public void SetTrail(int type)
    {
        switch (type)
        {
            case 1:
                flatTrail.SetActive(false);
                break;
            case 2:
                sprayParticle1.SetActive(false);
                sprayParticle2.SetActive(false);
                break;
            default: break;
        }
    }

    public void setColorAndShape(Color color, int i, int shape)
    {
        GameManager.instance.uiManager.imgs.img_bar.color = color;

        colorType = i;
    }

    /// <summary>
    /// Passing false only disables touch input; gameOverAnimation deactivates the object itself.
    /// </summary>
    public void setActive(bool isActive)
    {
        touchController.enabled = isActive;
        if (isActive)
        {
            this.gameObject.SetActive(true);
            Object.DestroyObject(fracturedBall);
            transform.localPosition = Vector3.down * 3.53f + Vector3.forward * 3.094f;

            touchController.SetActive(true);
        }
    }

    void OnCollisionEnter(Collision collision)
    {
        if (SdkManager.isInvinCible)//无敌
            return;

        if (collision.gameObject == null)
        {
            return;
        }

        if (!GameManager.isRunning)
            return;

        if (!collision.gameObject.CompareTag("Enemy"))
            return;
        Obstacle triggeredObj = collision.gameObject.GetComponent<Obstacle>();
        if (triggeredObj != null)
        {
            LevelGenerator.gameOverLine = triggeredObj.j + 1;
            if (GameManager.instance.levelGenerator.bestHeight < GameManager.instance.levelGenerator.data_column_length - LevelGenerator.gameOverLine)
                GameManager.instance.levelGenerator.bestHeight = GameManager.instance.levelGenerator.data_column_length - LevelGenerator.gameOverLine;
        }

        GameManager.instance.gameOver();
    }

    public void gameOverAnimation()
    {
        SdkManager._instance.DieMusicPlay();
        SdkManager._instance.gameFaildeCount++;
        // adNum 1 shows an interstitial on every third failure, adNum 2 on every failure.
        if (SdkManager.adNum == 1 && SdkManager._instance.gameFaildeCount % 3 == 0)
            SdkManager._instance.ShowInterseAd(1);
        else if(SdkManager.adNum==2)
            SdkManager._instance.ShowInterseAd(1);
        print("游戏结束");
        CameraShaker.Instance.Shake(CameraShakePresets.Bump);

        setActive(false);
        this.gameObject.SetActive(false);

        fracturedBall = Instantiate(fracturedBallPref, transform.parent);
        Rigidbody[] rigids = fracturedBall.transform.GetComponentsInChildren<Rigidbody>();
        fracturedBall.transform.position = transform.position;
        Vector3 vel = this.GetComponent<Rigidbody>().velocity;
        foreach(Rigidbody rigid in rigids)
        {
            // Each piece gets the ball's velocity scaled by 1 to 2 on each axis, plus a push of
            // 0.5 to 1.5 along its own local offset direction, so the pieces spread outward.
            rigid.velocity = new Vector3(Random.Range(1f, 2f) * vel.x, Random.Range(1f, 2f) * vel.y, Random.Range(1f, 2f) * vel.z) + rigid.transform.localPosition.normalized * Random.Range(0.5f, 1.5f);
        }
    }

    public void ShowInvincibleEffect(bool isActive)//显示无敌特效
    {
        if (isActive)
            invinCibleEffect.SetActive(true);
        else
            invinCibleEffect.SetActive(false);
    }
}
