/*
 * Component with only an empty constructor and no behavior.
 */
using UnityEngine;

public class DiceTilting : MonoBehaviour {
	
	public DiceTilting () {
	}
}
