/// <summary>
/// Callback signature for touch events, which receives the ObserverTouch involved.
/// </summary>
public delegate void ObserverColliderTouchEventHandler(ObserverTouch touch);
