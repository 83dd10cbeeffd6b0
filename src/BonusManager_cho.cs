/*
 * Shows a daily connect-bonus popup at start when GameData says one is due, grants game items when
 * the reward button is pressed, then flashes a toast for one second. nDailyCombo is read once when
 * the popup opens and is reused for both the reward amount and the toast, so PressReward and
 * PopToast rely on PopupDailyBonus_Add having run first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BonusManager_cho : MonoBehaviour
{
    public Text txtMessage;

    public Text txtBasicRwd;
    public Text txtExtRwd;

    public GameObject BackGround;
    public GameObject Panel;

    public GameObject goDailyBonusPop_Toast;
    int nDailyCombo;

    public Text txtBasicRwd_Toast;
    public Text txtExtRwd_Toast;

    readonly int nBasicBonus = 2;

    // Start is called before the first frame update
    void Start()
    {
        PopupDailyBonus_Add();
    }

    void SetActive_Object(bool v)
    {
        BackGround.SetActive(v);
        Panel.SetActive(v);
    }

    void PopupDailyBonus_Add()
    {
        if(!GameData.Instance.PopConnectBonus())
        {
            SetActive_Object(false);
            return;
        }

        nDailyCombo = GameData.Instance.GetDailyCombo();

        string strDay = Translations.Instance.GetTextValue("daily/ordinal");

        // The day shown is one-based: a combo of 0 reads as day 1.
        txtMessage.text = (nDailyCombo + 1).ToString() + " " + strDay;

        if (nDailyCombo == 0) {
            txtExtRwd.gameObject.SetActive(false);
        } else {
            txtExtRwd.text = "+" + GameData.Instance.GetDailyCombo().ToString();
            txtExtRwd.gameObject.SetActive(true);
        }

        SetActive_Object(true);
    }

    public void PressReward()
    {
        // The reward is the fixed base plus the combo, so a combo of 3 grants 2 + 3 = 5 items.
        LevelPlayData.AddGameItemCount(nBasicBonus + nDailyCombo);
        Debug.Log("hint count : " + LevelPlayData.GameItemCount);

        SetActive_Object(false);

        goDailyBonusPop_Toast.SetActive(true);
        StartCoroutine("PopToast");
    }

    IEnumerator PopToast()
    {
        if (nDailyCombo == 0)
        {
            txtExtRwd_Toast.gameObject.SetActive(false);
        }
        else
        {
            txtExtRwd_Toast.text = "+" + GameData.Instance.GetDailyCombo().ToString();
            txtExtRwd_Toast.gameObject.SetActive(true);
        }

        // Real time is used, so the toast still closes while Time.timeScale is 0.
        yield return new WaitForSecondsRealtime(1.0f);

        goDailyBonusPop_Toast.SetActive(false);
    }
}
