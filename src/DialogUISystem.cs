/*
 * Collects the DialogUI components on this object's direct children and looks them up by
 * GameObject name. It keeps a list of open dialogs that the dialogs themselves update from
 * OpenDialog and CloseDialog. The most recently opened dialog that is still open is CurrentDialog,
 * and HideDialog closes it.
 */
using UnityEngine;
using System.Collections.Generic;

public class DialogUISystem : MonoBehaviour {

    List<DialogUI> dialogs = new List<DialogUI>();


    void Awake()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            DialogUI dlg = transform.GetChild(i).GetComponent<DialogUI>();
            if (dlg != null)
            {
                dialogs.Add(dlg);
                dlg.system = this;
            }
        }
    }

    /// <summary>
    /// Kept in open order, newest last; DialogUI's visible guard keeps a dialog from being added
    /// twice.
    /// </summary>
    List<DialogUI> openDialogs = new List<DialogUI>();
    public DialogUI CurrentDialog
    {
        get
        {
            return openDialogs.Count > 0 ? openDialogs[openDialogs.Count - 1] : null;
        }
    }

    public void OnOpenDialog(DialogUI dlg)
    {
        if (dlg != null)
            openDialogs.Add(dlg);
    }

    public void OnCloseDialog(DialogUI dlg)
    {
        openDialogs.Remove(dlg);
    }

    public void HideDialog()
    {
        if (CurrentDialog != null)
            CurrentDialog.CloseDialog();
    }

    public DialogUI FindDialog(string name)
    {
        foreach (var dlg in dialogs)
        {
            if (dlg.name == name)
                return dlg;
        }
        return null;
    }
    
    /// <summary>
    /// Returns null and runs nothing when no dialog has this name or it is not a T. beforeOpen must
    /// be non-null, and it runs before OnWillOpen so its setup is in place when the fade starts.
    /// </summary>
    public DialogUI OpenDialog<T>(string name, System.Action<T> beforeOpen) where T: DialogUI
    {
        var obj = FindDialog(name) as T;
        if (obj != null)
        {
            beforeOpen(obj);
            obj.OpenDialog(null);
        }
        return obj;
    }
}
