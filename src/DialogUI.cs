/*
 * Shows and hides a UI panel by fading a CanvasGroup's alpha, and reports each open and close to
 * its DialogUISystem so the system can track which dialog is on top. OpenDialog activates the
 * object, registers with the system, calls OnWillOpen, fades in and then calls OnOpen. CloseDialog
 * starts a fade-out that deactivates the object at its end, unregisters, and then runs the
 * callback given at open. Subclasses hook in through OnWillOpen, OnOpen and OnChangeDialogAlpha.
 */
using UnityEngine;

public class DialogUI : MonoBehaviour {

    [System.NonSerialized]
    public DialogUISystem system;
    [System.NonSerialized]
    public float openTime = 0.5f;

    System.Action onHide;
    CanvasGroup canvasGroup;
    AniUtil.Animation closeAni;

    protected virtual void Awake()
    {
        canvasGroup = GetComponent<CanvasGroup>();
        if (canvasGroup == null)
        {
            canvasGroup = gameObject.AddComponent<CanvasGroup>();
        }
    }

	protected virtual void Start () {
	}

    bool visible = false;
    public void OpenDialog(System.Action onHide)
    {
        if (visible) return;
        visible = true;
        this.onHide = onHide;
        gameObject.SetActive(true);
        // Flags the earlier fade-out to stop, because that animation's end step deactivates the
        // object.
        if (closeAni != null) closeAni.stopFlag = true;
        
        system.OnOpenDialog(this);

        OnWillOpen();

        if (openTime > 0)
        {
            AniUtil.StartSmoothLerp(this, openTime, (t) => {
                OnChangeDialogAlpha(t); }, () => { OnOpen(); });
        }
        else
        {
            OnChangeDialogAlpha(1);
            OnOpen();
        }

    }

    public void CloseDialog()
    {
        if (!visible) return;
        visible = false;
        // onHide is cleared before it runs, so a callback that reopens this dialog keeps the new
        // callback it passes.
        System.Action tmp = onHide;
        onHide = null;

        closeAni = AniUtil.StartSmoothLerp(this, 0.5f, (t) =>
        {
            OnChangeDialogAlpha(1-t);
        }, () =>
        {
            gameObject.SetActive(false);
        });
        system.OnCloseDialog(this);
        if (tmp != null)
        {
            tmp();
        }
    }

    protected virtual void OnWillOpen() { }
    protected virtual void OnOpen() { } 

    protected virtual void OnChangeDialogAlpha(float a)
    {
        canvasGroup.alpha = a;
    }
}
