/*
 * Builds a box-shaped play area sized to the visible screen. Start takes the screen's top-right
 * corner, scaled by screenRatio, and converts it to world space at a depth equal to the camera's y
 * position. The half-extents p.x and p.z from that point then size and place four upright walls, a
 * floor and a "cell" ceiling around the local origin, all multiplied by scaling. For example, with
 * p = (4, y, 3) the left wall is scaled (height, 1, 6) and sits at x = -4.
 */
using UnityEngine;

public class AutoPosition : MonoBehaviour
{
	public Camera _camera;
	
	public Transform left;
	public Transform right;
	public Transform top;
	public Transform bottom;
	public Transform floor;
	public Transform cell;
	
	public float topMargin;
	public float bottomMargin;
	public float leftMargin;
	public float rightMargin;
	
	public float height = 5;
	
	public float scaling = 1;

	/// <summary>
	/// Static, so one value applies to every instance. Values below 1 pick a point inside the
	/// screen corner and shrink the whole box.
	/// </summary>
	public static float screenRatio = 1f;

	private void Start()
	{
		// The camera height is passed as the distance from the camera, so p lies on the plane that
		// far from the camera.
		Vector3 p = _camera.ScreenToWorldPoint(new Vector3(screenRatio * Screen.width, screenRatio * Screen.height, _camera.transform.position.y));
		
		// Turning the wall 90 degrees about forward makes it stand upright. Its x scale, height,
		// then becomes its vertical size, and height/2 puts its base at y = 0.
		left.localRotation = Quaternion.AngleAxis(-90, Vector3.forward);
		left.localScale = scaling*new Vector3(height, 1, Mathf.Abs(p.z*2.0f) );
		left.localPosition = new Vector3(-p.x, height/2, 0 );
		
		right.localRotation = Quaternion.AngleAxis(90, Vector3.forward);
		right.localScale = scaling*new Vector3( height, 1, Mathf.Abs(p.z*2.0f) );
		right.localPosition = new Vector3( p.x, height/2, 0 );
		
		// The top and bottom walls turn about the x axis instead, so their height lies along local
		// z and their length spans the full width 2·|p.x|.
		top.localRotation = Quaternion.AngleAxis(-90, Vector3.right);
		top.localScale = scaling*new Vector3( Mathf.Abs(p.x*2.0f), 1, height );
		top.localPosition = new Vector3( 0, height/2, p.z );
		
		bottom.localRotation = Quaternion.AngleAxis(90, Vector3.right);
		bottom.localScale = scaling*new Vector3( Mathf.Abs(p.x*2.0f), 1, height );
		bottom.localPosition = new Vector3( 0, height/2, -p.z );
		
		// The floor is made twice the size of the box on both horizontal axes and is half a unit
		// thick.
		floor.localScale = 2.0f*scaling*new Vector3( Mathf.Abs(p.x*2.0f), 0.5f, Mathf.Abs(p.z*2.0f) );
		floor.localPosition = Vector3.zero;
		
		// The ceiling is flipped 180 degrees and raised to the top of the walls.
		cell.localRotation = Quaternion.AngleAxis(180, Vector3.forward);
		cell.localScale = scaling*new Vector3(Mathf.Abs(p.x*2.0f), 1, Mathf.Abs(p.z*2.0f));
		cell.localPosition = new Vector3(0, height, 0);
	}
}
