/*
 * Offers a continue prompt tied to a rewarded ad and reports the choice through onSelectContinue.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ContinueGameDlg : PopupUI
{
    public Action<bool> onSelectContinue;

    bool adsShowing = false;

    // Start is called before the first frame update
    void Start()
    {
    }

    public void Show()
    {
        // With no ad loaded, the dialog never appears and the callback gets false at once.
        if (!AdsHelper.rewardedAd.IsLoaded)
        {
            onSelectContinue(false);
            return;
        }

        adsShowing = false;
        UIUtil.FadeFromTo(this, gameObject, 0, 1, 1, null);
        // After two seconds, OnTimeout closes the dialog with false if no ad is showing.
        Invoke(nameof(OnTimeout), 2f);
    }

    void OnTimeout()
    {
        if ( !adsShowing )
        {
            EndDlg(false);
        }
    }

    void EndDlg(bool v)
    {
        // Only an active dialog hides and reports, so a call after it has closed does not fire the
        // callback again.
        if (isActiveAndEnabled)
        {
            gameObject.SetActive(false);
            onSelectContinue(v);
        }
    }
}
