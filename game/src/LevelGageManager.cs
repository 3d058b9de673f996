/*
 * Shrinks the object's x scale in proportion to a level out of 100.
 */
using UnityEngine;

public class LevelGageManager : MonoBehaviour {

	private float maxLevel = 100.0f;

	public void SetLevelGage(int level) {
		float x;

		Vector3 scale = this.transform.localScale;
	
		x = (float)scale.x;

		float level_tmp = (float)level;
		// The current x scale counts as the full gage, so scale 300 at level 40 becomes 120.
		float gage_x = ((float)(level_tmp/maxLevel))*((float)x);
		
		this.transform.localScale = new Vector3 (gage_x, this.transform.localScale.y, this.transform.localScale.z);
	}
	

}
