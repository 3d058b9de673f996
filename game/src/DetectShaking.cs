/*
 * The class has no members and adds no behaviour.
 */
using UnityEngine;

public class DetectShaking : MonoBehaviour
{
}
