/*
 * Spins its GameObject about its own Y axis by a fixed 1 degree each frame, so the spin rate
 * follows the frame rate.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

[Serializable]
public class SM_rotateThis2 : MonoBehaviour
{
    public float rotationSpeedX;
    public float rotationSpeedY;
    public float rotationSpeedZ;
    public bool local;
    Vector3 rotationVector;
    public SM_rotateThis2()
    {
        local = true;
        rotationVector = new Vector3(rotationSpeedX, rotationSpeedY, rotationSpeedZ);
    }

    public virtual new void Update()
    {
        // Time.deltaTime scales only the zero Z term, so each call rotates by exactly (0, 1, 0)
        // degrees.
        gameObject.transform.Rotate(new Vector3(0, 1, 0 * Time.deltaTime * 10));
    }

    public virtual new void Main()
    {
    }
}
