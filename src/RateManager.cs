/*
 * Runs the rating prompt, which is offered only at levels 3, 10 and 20. A star tap fills that many
 * stars. Four or five stars send the player to the store page, and fewer open a feedback form that
 * mails the review with device details. Rate status and the level last prompted are stored through
 * SaveLoadManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class RateManager : MonoBehaviour {

    private static void setLastRateLevel()
    {
        SaveLoadManager.setLastRate(SaveLoadManager.getLevel());
    }

    public static bool isCooledDown()
    {
        // lastRate 0 means never prompted. Statuses 1 and 2 allow a prompt unless this level
        // already had one, while status 0 and other values never do. For example, level 10 with
        // lastRate 3 and status 1 gives true.
        if (SaveLoadManager.getLevel() != 3 && SaveLoadManager.getLevel() != 10 && SaveLoadManager.getLevel() != 20)
            return false;

        int lastRate = SaveLoadManager.getLastRate();

        if (lastRate == 0)
        {
            return true;
        }
        else if (SaveLoadManager.getRateStatus() == 2)
        {
            return lastRate != SaveLoadManager.getLevel();
        }
        else if (SaveLoadManager.getRateStatus() == 1)
        {
            return lastRate != SaveLoadManager.getLevel();
        }
        else if (SaveLoadManager.getRateStatus() == 0)
        {
            return false;
        }
        else
        {
            return false;
        }
    }




    public Sprite filledStar, emptyStar;
    public Transform starHolder;
    private string review;
    private int totalSelectedStars;

    public void Rate()
    {
        // Records this level so isCooledDown will not offer the prompt here again, then clears all
        // five stars.
        setLastRateLevel();
        SaveLoadManager.setRateStatus(1);
        for (int i = 0; i < 5; i++)
        {
            starHolder.GetChild(i).GetComponent<Image>().sprite = emptyStar;
        }
        GameManager.instance.uiManager.openRatePanel();
    }

    public void CloseAndroidPopup()
    {
        SaveLoadManager.setRateStatus(1);
        GameManager.instance.uiManager.SwapRatePopupObjects(false);
        GameManager.instance.uiManager.closeRatePanel();
    }

    public void OnClickRateButton()
    {
        // More than 3 means 4 or 5 stars.
        if (totalSelectedStars > 3)
        {
            SaveLoadManager.setRateStatus(1);
            GameManager.instance.uiManager.closeRatePanel();
            string url = "market://details?id=" + Application.identifier;
            Application.OpenURL(url);
        }
        else
        {
            // Status 0 makes isCooledDown return false from now on.
            SaveLoadManager.setRateStatus(0);
            GameManager.instance.uiManager.SwapRatePopupObjects(true);
        }
    }

    public void OnClickSubmitButton()
    {
        SendMail();
        GameManager.instance.uiManager.SwapRatePopupObjects(false);
        GameManager.instance.uiManager.closeRatePanel();
    }

    public void OnInputChangeReview(InputField input)
    {
        GameManager.instance.uiManager.btns.btn_submit.interactable = input.text.Length > 0;
    }

    public void OnInputEndReview(InputField input)
    {
        review = input.text;
    }

    public void OnClickStarButton(Button button)
    {
        // The ninth character of the button name is read as a zero-based index, so a '2' there
        // fills 3 stars; a non-digit there makes int.Parse throw.
        totalSelectedStars = int.Parse(button.name.Substring(8, 1)) + 1;
        for (int i = 0; i < totalSelectedStars; i++)
        {
            button.transform.parent.GetChild(i).GetComponent<Image>().sprite = filledStar;
        }
        for (int i = totalSelectedStars; i < 5; i++)
        {
            button.transform.parent.GetChild(i).GetComponent<Image>().sprite = emptyStar;
        }
        GameManager.instance.uiManager.btns.btn_rate.interactable = true;
    }

    public void SendMail()
    {
        string email = "contact@gamestudio.example";
        string subject = MyEscapeURL("Color Bump 3D Support Mail");
        string body = review + "\n\n\n";
        body += SystemInfo.deviceModel + "\n";
        body += SystemInfo.operatingSystem + "\n";
        body += Application.systemLanguage + "\n";
        body += "v" + Application.version + "\n";
        string message = MyEscapeURL(body);
        Application.OpenURL("mailto:" + email + "?subject=" + subject + "&body=" + message);
    }

    static string MyEscapeURL(string url)
    {
        // EscapeURL turns spaces into '+' and literal plus signs into %2B, so this swap touches
        // spaces only, giving the %20 that mailto bodies expect.
        return WWW.EscapeURL(url).Replace("+", "%20");
    }

}
