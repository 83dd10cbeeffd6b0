/*
 * Startup scene. Start begins the analytics session, checks game data, initializes ads and, if
 * enabled, starts the license check. Update polls until the check finishes, then calls OnCompleted
 * once. Success loads the main scene; failure turns the message red and shows the exit button.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Load TitleScene after showing the logo.
/// </summary>
public class StartScene : SceneScript {
    public Text msgText;
    public Button exitBtn;
    public bool enableAuCheck;
    AuLicenseCheck auLicenseCheck;
    /// <summary>
    /// This set-once flag makes Update call OnCompleted only once.
    /// </summary>
    bool loadingCompleted;
    bool nextSceneLoading = false;

    protected override void Awake() {
        base.Awake();

        msgText.text = string.Empty;
        this.exitBtn.gameObject.SetActive(false);
    }

    protected override void Start() {
        base.Start();

        exitBtn.gameObject.SetActive(false);
        loadingCompleted = false;

        AnalyticsUtil.OnStartSession();
        AnalyticsUtil.OnStartScene("Start");

        GameData.Instance.CheckInit();
        AdsHelper.Initialize();

        if (this.enableAuCheck) {
            auLicenseCheck = new AuLicenseCheck();
            auLicenseCheck.Start();
        }
    }

    protected override void Update() {
        base.Update();

        if (!loadingCompleted) {
            if (!this.enableAuCheck) {
                // With the check disabled, the first Update counts as success.
                loadingCompleted = true;
                OnCompleted(true);
            }
            else {
                if (auLicenseCheck != null) {
                    auLicenseCheck.Update();
                    // A helper that failed to start also reports completed, with no success. The
                    // message then reads "null" and the exit button appears.
                    if (auLicenseCheck.IsCompleted()) {
                        loadingCompleted = true;

                        // The message is set before OnCompleted, so a failure screen shows the
                        // helper's text.
                        msgText.text = auLicenseCheck.GetUserMessage();
                        OnCompleted(auLicenseCheck.IsSucceeded());
                    }
                }
            }
        }
    }

    public override void OnEscapeKey() {
        Application.Quit();
    }

    void OnCompleted(bool succeeded) {
        if (succeeded) {
            MainScene.Load(this);
        }
        else {
            this.msgText.color = Color.red;
            this.exitBtn.gameObject.SetActive(true);
        }
    }

    public void OnExitBtn() {
        Debug.Log("Exit btn!");
        Application.Quit();
    }
}
