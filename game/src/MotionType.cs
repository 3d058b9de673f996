/*
 * Two motion kinds, serializable so Unity can store the choice.
 */
using System;
using UnityEngine;


[System.Serializable]
public enum MotionType
{
    WalkCycle,
    Grounded
}
