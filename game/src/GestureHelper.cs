using UnityEngine;


/// <summary>
/// This enum describes the state of a gesture.
/// </summary>
public enum GestureRecognitionState
{
    /// <summary>
    /// The gesture is ready to start.
    /// </summary>
    Ready,
    /// <summary>
    /// The gesture just started.
    /// </summary>
    Started,
    /// <summary>
    /// The gesture is ongoing.
    /// </summary>
    InProgress,
    /// <summary>
    /// The recognition of the gesture failed.
    /// </summary>
    Failed,
    /// <summary>
    /// The gesture was recognized and has ended.
    /// </summary>
    Ended,
    /// <summary>
    /// Synonym for Ended.
    /// </summary>
    Recognized = Ended
}

/// <summary>
/// This enum give an indication of when a gesture should reset itself.
/// </summary>
public enum GestureResetMode
{
    /// <summary>
    /// Equals NextFrame for a discrete gesture, EndOfTouchSequence for a continuous gesture.
    /// </summary>
    Default,
    /// <summary>
    /// Reset the gestures during the next EzGestureManager.Update() pass.
    /// </summary>
    NextFrame,
    /// <summary>
    /// Reset the gestures when all fingers used by the gesture are up.
    /// </summary>
    EndOfTouchSequence,
}

/// <summary>
/// These phases follow a single finger's motion from start to end.
/// </summary>
public enum FingerMotionPhase
{
    None, Started, Updated, Ended
}

/// <summary>
/// These phases cover a finger hovering over an object.
/// </summary>
public enum FingerHoverPhase
{
    None, Enter, Exit
}

/// <summary>
/// These phases cover gestures that report continuously, such as a drag, from start through updates
/// to end.
/// </summary>
public enum ContinuousGesturePhase
{
    None, Started, Updated, Ended
}
