/*
 * Declares multi-touch callback delegates and a hit-test interface that maps a position to an
 * ObserverCollider.
 */
using UnityEngine;
public delegate void MultiTouchDelegate(ObserverMultiTouch touch);
public delegate void MultiTouchDispatchDelegate();
public interface IDragObserverHitTest {
    ObserverCollider HitTest(ref Vector3 position);
}
