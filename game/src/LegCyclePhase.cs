using UnityEngine;




/// <summary>
/// The phases of a single leg's step cycle, in order.
/// </summary>
public enum LegCyclePhase
{
    /// <summary>
    /// The leg is on the ground.
    /// </summary>
    Stance,
    /// <summary>
    /// The leg is preparing for moving up from the ground.
    /// </summary>
    Lift,
    /// <summary>
    /// The leg just moved up from the ground.
    /// </summary>
    Flight,
    /// <summary>
    /// The leg is preparing for falling down to the ground.
    /// </summary>
    Land
}
