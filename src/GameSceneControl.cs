/*
 * Base class for the sub-screens that PlayScene switches between. Setting IsActiveScene runs
 * OnActiveScene, which subclasses override to show or hide themselves.
 */
using UnityEngine;

public class GameSceneControl : MonoBehaviour
{
    private bool isActiveScene;

    public PlayScene playScene { get; set; }

    public bool IsActiveScene
    {
        get
        {
            return isActiveScene;
        }
        set
        {
            isActiveScene = value;
            // Runs on every set, even when the value is unchanged.
            OnActiveScene();
        }
    }

    public virtual void OnActiveScene()
    {
    }

    public virtual bool OnEscapeKey()
    {
        return false;
    }
}
