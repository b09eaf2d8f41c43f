/*
 * Sets a fixed sorting order once at Start, either on a Canvas for UI objects or on every renderer
 * below the object otherwise.
 */
using UnityEngine;

public class UIDepth : MonoBehaviour
{
    public int order = 0;
    public bool isUI = true;
    // Use this for initialization
    void Start()
    {
        if (isUI)
        {
            Canvas comp = GetComponent<Canvas>();
            if (comp == null)
            {
                // A Canvas is added when none exists, so that overrideSorting can lift this object
                // out of its parent canvas's order.
                comp = gameObject.AddComponent<Canvas>();
            }
            comp.overrideSorting = true;
            comp.sortingOrder = order;
            
        }
        else
        {
            // This includes the object's own renderer, and changes made to order after Start are
            // not applied.
            Renderer[] renderers = GetComponentsInChildren<Renderer>();
            foreach (Renderer r in renderers)
            {
                r.sortingOrder = order;
            }
        }
    }
}
