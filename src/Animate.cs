/*
 * Shared declarations for the 2D animation code: callback delegates keyed by an integer id, easing
 * delegates that map elapsed time, start value, end value and duration to an interpolated float or
 * Vector3, and enums naming ease curves, playback flags, import, clone, tween and winding options.
 */
using UnityEngine;
public delegate void AnimateEventHandler(int id);
public delegate void AnimateInvokeHandler(int id, object param);
[AddComponentMenu("Animation2D/Animate")]
public delegate float EaseFloat(float time, float valueStart, float valueEnd, float duration);
public delegate Vector3 EaseVector3(float time, Vector3 valueStart, Vector3 valueEnd, float duration);
public delegate void Animation2DEventHandler(Animation2D source);
public enum Animation2DImportSettings { Simple, UseLocalTransfromation }
public enum Ease { Linear, EaseInQuad, EaseOutQuad, EaseInOutQuad, EaseOutInQuad, EaseInCubic, EaseOutCubic, EaseInOutCubic, EaseOutInCubic, EaseInQuart, EaseOutQuart, EaseInOutQuart, EaseOutInQuart, EaseInQuint, EaseOutQuint, EaseInOutQuint, EaseOutInQuint, EaseInSine, EaseOutSine, EaseInOutSine, EaseOutInSine, EaseInExpo, EaseOutExpo, EaseInOutExpo, EaseOutInExpo, EaseInCirc, EaseOutCirc, EaseInOutCirc, EaseOutInCirc, EaseInElastic, EaseOutElastic, EaseInOutElastic, EaseOutInElastic, EaseInBack, EaseOutBack, EaseInOutBack, EaseOutInBack, EaseInBounce, EaseOutBounce, EaseInOutBounce, EaseOutInBounce, }
/// <summary>
/// EVENT_ONCE is zero, so it means no other bit is set, and ORing it into a combination changes
/// nothing; the other values are single bits and can be combined.
/// </summary>
[System.Flags]
public enum AnimationFlags { EVENT_ONCE = 0, EVENT_LOOP = 0x01, EVENT_HIDE_AFTER_STOPPED = 0x02, EVENT_DONT_STOP_WAV = 0x04, EVENT_PING_PONG = 0x08, EVENT_REWIND = 0x10, EVENT_REVERSE = 0x1000 }
public enum AnimationType : uint { Normal = 0x00, Atlas = 0x01 }
public enum CloneMode : uint { Default = 0x00, TheSameMaterial = 0x01 }
[System.Flags]
public enum FrameFlags { WindingCCW = 0x01, WindingCW = 0x02 }
public enum TweenType { TweenPosition, TweenRotation, TweenAlpha }
public enum WindingMode { CCW, CW }
