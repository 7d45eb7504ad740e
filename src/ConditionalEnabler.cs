/*
 * On Awake, deactivates the target object if localMarketOnly or iosOnly is set and activates it
 * otherwise; with no target assigned it does nothing.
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
        bool enable = GetState();
        if (targetObject)
        {
            targetObject.SetActive(enable);
        }
    }

    bool GetState()
    {
        if(localMarketOnly) { return false; }
        if(iosOnly) { return false; }

        return true;
    }

}
