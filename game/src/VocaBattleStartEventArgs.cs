/*
 * Event data carrying one integer gauge value, set once at construction.
 */
using System;

public class VocaBattleStartEventArgs : EventArgs
{
    public VocaBattleStartEventArgs(int value)
    {
        this.GauageValue = value;
    }

    public int GauageValue { get; private set; }
}
