// Replacement for the touch part of the Animation2D plug-in, written from this game's calls only.
// The player host's tap is what delivers a touch.
using UnityEngine;

/// <summary>Raises TouchDown and TouchUp for touches on its object.</summary>
public class ObserverCollider : MonoBehaviour
{
    public event ObserverColliderTouchEventHandler TouchDown;
    public event ObserverColliderTouchEventHandler TouchUp;

    /// <summary>A touch reaches this object only while it is active and its Collider is enabled.</summary>
    public bool IsTouchable
    {
        get
        {
            Collider c = GetComponent<Collider>();
            return gameObject.activeInHierarchy && c != null && c.enabled;
        }
    }

    /// <summary>The start of a touch; false when the touch cannot reach this object.</summary>
    public bool RaiseTouchDown()
    {
        if (!IsTouchable) return false;
        TouchDown?.Invoke(new ObserverTouch(GetComponent<Collider>(), FingerState.FingerDown));
        return true;
    }

    /// <summary>The end of a touch: Ended for a tap, FingerMove for a touch that ends moving.</summary>
    public bool RaiseTouchUp(FingerState state)
    {
        if (!IsTouchable) return false;
        TouchUp?.Invoke(new ObserverTouch(GetComponent<Collider>(), state));
        return true;
    }
}
