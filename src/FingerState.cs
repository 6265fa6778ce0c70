/*
 * Names the states a tracked finger can be in, with Disabled at -1.
 */
using UnityEngine;
[System.Serializable]
public enum FingerState { Disabled = -1, Idle = 0, FingerDown = 1, Ended = 2, FingerMove = 3 }
