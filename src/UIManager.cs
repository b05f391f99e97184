/*
 * Drives the Canvas UI from the references the scene fills in. While the game runs, Update turns
 * the player's height against max_Y into the bar's fill and calls nextLevel once past it. The rest
 * switches panels, slows time before a game-over callback, flips the rate popup between stars and
 * feedback, and places the 25/50/75/best markers.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class UIManager : MonoBehaviour
{
    [Serializable]
    public class Panels
    {
        public GameObject pnl_menu, pnl_game, pnl_continue, pnl_restart, pnl_endGame, pnl_rate;
    }

    [Serializable]
    public class Buttons
    {
        public Button btn_rate, btn_submit, btn_noAds, btn_restorePurchase;
    }

    [Serializable]
    public class Texts
    {
        public Text successRate, txt_level, txt_nextLevel, txt_25, txt_50, txt_75, txt_best;
    }

    [Serializable]
    public class Images
    {
        public Image img_bar;
    }

    public Panels panels = new Panels();
    public Buttons btns = new Buttons();
    public Texts txts = new Texts();
    public Images imgs = new Images();
    public GameObject handAnimation;
    public GameObject rateStars, rateFeedback;

    /// <summary>
    /// Height that ends the level, shared by all instances; Update divides by it.
    /// </summary>
    public static float max_Y;
    public float fillRate, alreadyFilled;
    public int percentage;
    public bool isSuccessRateInfoShown;

    void Update()
    {
        if (!GameManager.isRunning)
            return;

        float height = PlayerController._instance.transform.position.y;
        // Height 0 to max_Y maps onto alreadyFilled to 1: with alreadyFilled 0.25, max_Y 100 and
        // height 40, fill is 0.25 + 0.75 × 0.4 = 0.55; negative heights clamp to alreadyFilled.
        fillRate = alreadyFilled + (1 - alreadyFilled) * Mathf.Clamp01(height / max_Y);
        imgs.img_bar.fillAmount = fillRate;
        // Checked on every running frame, so nextLevel is called again each frame the game still
        // runs with the player above max_Y.
        if (height > max_Y)
            GameManager.instance.nextLevel();
    }

    // Showing one of the main panels hides the others; the rate popup is not among them.
    public void setActivePanel(GameObject panel, bool on)
    {
        if (on)
            foreach (GameObject p in new[] { panels.pnl_menu, panels.pnl_game, panels.pnl_continue, panels.pnl_restart, panels.pnl_endGame })
                p.SetActive(false);
        panel.SetActive(on);
    }

    public void startGameAnim()
    {
        handAnimation.SetActive(false);
        setActivePanel(panels.pnl_game, true);
    }

    public void gamOverAnimation(Action callback)
    {
        Time.timeScale = 0.5f;
        panels.pnl_game.SetActive(false);
        StartCoroutine(gameOverDelay(callback));
    }

    IEnumerator gameOverDelay(Action callback)
    {
        // Counts unscaled time, so the wait is one real second at half speed, about 60 frames at
        // Engine's 1/60 step; timeScale stays 0.5 until speedUpTimer.
        for (float t = 0; t < 1; t += Time.unscaledDeltaTime)
            yield return null;
        callback();
    }

    public void speedUpTimer()
    {
        Time.timeScale = 1;
    }

    public void openContinuePanel()
    {
        setActivePanel(panels.pnl_continue, true);
    }

    public void openRestartPanel()
    {
        setActivePanel(panels.pnl_restart, true);
    }

    public void openEndGamePanel()
    {
        setActivePanel(panels.pnl_endGame, true);
    }

    public void openRatePanel()
    {
        // Opening shows the stars, hides feedback and turns both rate and submit off.
        btns.btn_rate.interactable = false;
        SwapRatePopupObjects(false);
        panels.pnl_rate.SetActive(true);
    }

    public void closeRatePanel()
    {
        panels.pnl_rate.SetActive(false);
    }

    public void SwapRatePopupObjects(bool feedback)
    {
        rateStars.SetActive(!feedback);
        rateFeedback.SetActive(feedback);
        btns.btn_submit.interactable = false;
    }

    public void setLevelTexts(int level)
    {
        txts.txt_level.text = level.ToString();
        txts.txt_nextLevel.text = (level + 1).ToString();
    }

    public void setSuccessRateText()
    {
        txts.successRate.text = percentage + "%";
        // Shown only when the flag is set and percentage is above 0.
        txts.successRate.gameObject.SetActive(isSuccessRateInfoShown && percentage > 0);
    }

    public void set75LineHeight(float y, float x)
    {
        placeMarker(txts.txt_75, y, x);
    }

    public void set50LineHeight(float y, float x)
    {
        placeMarker(txts.txt_50, y, x);
    }

    public void set25LineHeight(float y, float x)
    {
        placeMarker(txts.txt_25, y, x);
    }

    public void setBestLineHeight(float y, Color color, float x)
    {
        txts.txt_best.color = color;
        placeMarker(txts.txt_best, y, x);
    }

    void placeMarker(Text txt, float y, float x)
    {
        // Sets world x and y but keeps the marker's own z.
        txt.transform.position = new Vector3(x, y, txt.transform.position.z);
        txt.gameObject.SetActive(true);
    }

    public void closePercentageTexts()
    {
        txts.txt_25.gameObject.SetActive(false);
        txts.txt_50.gameObject.SetActive(false);
        txts.txt_75.gameObject.SetActive(false);
        txts.txt_best.gameObject.SetActive(false);
    }

    public void resetFillAmount()
    {
        // Back to alreadyFilled, the value Update gives at height 0.
        imgs.img_bar.fillAmount = alreadyFilled;
    }
}
