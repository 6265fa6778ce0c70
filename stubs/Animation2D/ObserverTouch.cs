// Replacement for the touch part of the Animation2D plug-in, written from this game's calls only.
using UnityEngine;

/// <summary>One touch on an observed collider.</summary>
public class ObserverTouch
{
    public ObserverTouch(Collider touchCollider, FingerState state)
    {
        TouchCollider = touchCollider;
        CurrentState = state;
    }

    /// <summary>The touched object's Collider.</summary>
    public Collider TouchCollider { get; private set; }
    public FingerState CurrentState { get; private set; }
}

/// <summary>Named by the first commit's delegates; the game makes no multi-touch calls.</summary>
public class ObserverMultiTouch
{
}

/// <summary>Named by the first commit's delegates; the game plays no Animation2D animation.</summary>
public class Animation2D : MonoBehaviour
{
}
