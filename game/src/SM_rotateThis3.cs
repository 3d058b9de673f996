/*
 * Spins its GameObject about its own Y axis by a fixed 2 degrees each frame, twice the rate of
 * SM_rotateThis2.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

[Serializable]
public class SM_rotateThis3 : MonoBehaviour
{
    public float rotationSpeedX;
    public float rotationSpeedY;
    public float rotationSpeedZ;
    public bool local;
    Vector3 rotationVector;
    public SM_rotateThis3()
    {
        local = true;
        rotationVector = new Vector3(rotationSpeedX, rotationSpeedY, rotationSpeedZ);
    }

    public virtual new void Update()
    {
        // Only the zero Z term is scaled by Time.deltaTime, so at 60 frames per second this turns
        // 120 degrees per second.
        gameObject.transform.Rotate(new Vector3(0, 2, 0 * Time.deltaTime * 10));
    }

    public virtual new void Main()
    {
    }
}
