/*
 * Splash scene: on start it turns rate status 1 into 0 and loads build index 1 after 3.5 seconds;
 * it also holds a hidden admin toggle.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class SceneTransmission : MonoBehaviour {

    void Start () {
        if (SaveLoadManager.getRateStatus() == 1)
            SaveLoadManager.setRateStatus(0);
        StartCoroutine(LoadScene());
    }
	
	IEnumerator LoadScene()
    {
        yield return new WaitForSeconds(3.5f);
        SceneManager.LoadScene(1);
    }

    int _pressCount;

    public GameObject adminIndicator;

    public void OnThreeTapButton()
    {
        _pressCount++;
    }

    public void OnOneTapButton()
    {
        // At least four three-tap presses must come first, or the count resets. The count is not
        // cleared after a toggle, so later single taps toggle again.
        if (_pressCount < 4)
        {
            _pressCount = 0;
            return;
        }

        SaveLoadManager.setAdminRights(!SaveLoadManager.isAdmin()? 55: 12);
        adminIndicator.SetActive(true);
        // isAdmin is read after the write, so red means the toggle just turned admin off.
        adminIndicator.GetComponent<SpriteRenderer>().color = !SaveLoadManager.isAdmin()? Color.red: Color.white;
    }
}
