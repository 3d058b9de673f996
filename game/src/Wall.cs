/*
 * Scales the wall from wallWidth, wallHeight and the game area ratio; two methods swap the floor's
 * physics material between slippery and original.
 */
using UnityEngine;

public class Wall : MonoBehaviour
{
  public float wallWidth;
  public float wallDepth;
  public float wallHeight;

  public GameObject floor;
  public PhysicMaterial floor_slippery;
  public PhysicMaterial floor_org;

	void Start ()
  {
    // E.g. width 10, ratio 2: depth 5, scale x 1, z 0.5.
    wallDepth = wallWidth / GameManager.gameAreaRatio;
    transform.localScale = 0.1f * new Vector3(wallWidth, wallHeight, wallDepth);
	}
	
  void MakeFloorSlippery()
  {
    (floor.collider as MeshCollider).material = floor_slippery;
  }

  void ReturnFloorOrg()
  {
    (floor.collider as MeshCollider).material = floor_org;
  }
}
