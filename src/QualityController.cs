/*
 * Runs a one-time quality benchmark while no level cycle is stored. It sets quality level 2, then
 * samples frame rates during play sessions. It raises quality to 3 and records the high-end flag
 * when the average exceeds 55 and the minimum stays above 45. One instance survives scene loads,
 * and duplicates destroy themselves.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class QualityController : MonoBehaviour {

    private static QualityController instance;
    private bool isCalculating;
    private float fpsTotal;
    private float minFps;
    private int totalUpdate;

	void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);

            Application.targetFrameRate = 60;

            HighEndDeviceCheck();
            // Disabled so Update samples nothing until FpsControl enables it; the coroutine keeps
            // running on a disabled component.
            enabled = false;
        }
        else
            Destroy(gameObject);
    }
	
	void Update () {
        if (!isCalculating)
            return;

        // Sums per-frame FPS for the average and tracks the slowest frame.
        totalUpdate += 1;
        fpsTotal += 1.0f/Time.deltaTime;
        if(1.0f/Time.deltaTime < minFps)
        {
            minFps = 1.0f/Time.deltaTime;
        }
	}

    public void HighEndDeviceCheck()
    {
        if (SaveLoadManager.getLevelCycle() > -1)
        {
            Destroy(gameObject);
            return;
        }

        SaveLoadManager.setHighEndDevice(0);
        QualitySettings.SetQualityLevel(2);
        StartCoroutine("FpsControl");
    }

    IEnumerator FpsControl()
    {
        // Covers up to three running sessions. In the first, Update is still disabled, so that
        // pass only arms sampling. A minimum below 45 after a later session stops early. For
        // example, an average of 58 with a minimum of 50 upgrades, while a minimum of 40 breaks
        // and keeps level 2.
        for(int i=0; i<3; i++)
        {
            yield return new WaitUntil(() => GameManager.isRunning);
            isCalculating = true;
            Debug.Log("logging fps");
            yield return new WaitUntil(() => !GameManager.isRunning);
            isCalculating = false;
            Debug.Log(fpsTotal / totalUpdate);
            if (i==0)
            {
                minFps = 999999;
                enabled = true;
            }
            if (minFps < 45)
                break;
        }
        Debug.Log("Minimum FPS: " +minFps + " | Average FPS: " + fpsTotal/totalUpdate + " | Upgrading quality: " + (fpsTotal / totalUpdate > 55 && minFps > 45));

        if (fpsTotal/totalUpdate > 55 && minFps > 45)
        {
            QualitySettings.SetQualityLevel(3);
            SaveLoadManager.setHighEndDevice(1);
        }
        enabled = false;
        yield break;
    }
}
