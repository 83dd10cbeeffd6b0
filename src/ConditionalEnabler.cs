/*
 * On Awake, turns targetObject on or off once, based on the flags set in the inspector.
 */
using UnityEngine;

public class ConditionalEnabler : MonoBehaviour
{
    public bool openMarketOnly;
    public bool localMarketOnly;
    public bool androidOnly;
    public bool iosOnly;
    public GameObject targetObject;

    void Awake()
    {
        var state = GetState();
        if (targetObject)
        {
            targetObject.SetActive(state);
        }
    }

    /// <summary>
    /// Returns false when localMarketOnly or iosOnly is set, and true otherwise.
    /// </summary>
    bool GetState()
    {
        if (localMarketOnly)
        {
            return false;
        }
        if (iosOnly)
        {
            return false;
        }
        return true;
    }
}
