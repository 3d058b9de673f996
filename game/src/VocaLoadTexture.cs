/*
 * Coroutine that loads an image file from the current goods folder into this object's UITexture
 * and scales it to width 315 with its aspect ratio kept.
 */
using UnityEngine;
using System.Collections;
using System.IO;

public class VocaLoadTexture : MonoBehaviour {

	string fullPath;	
	string fileName;
	string folderName;

	IEnumerator LoadTextureFromFile(string mFilename){
		
		// A null name or a missing file leaves the texture unchanged and just ends the coroutine.
		if(mFilename != null){
			if (ValueManager.getInstance != null) {
				folderName = ValueManager.getInstance.hashValue["goods_code"].ToString();
			}
			fileName = mFilename;
			fullPath = Consts.contentsRootPath + folderName + Path.DirectorySeparatorChar + fileName;
			if(System.IO.File.Exists(fullPath)){
				WWW www = new WWW("file://" + fullPath);
				yield return www;

				UITexture texture = GetComponent<UITexture>();
				texture.mainTexture = www.texture;
				
				www.Dispose();
				www = null;

				texture.MakePixelPerfect();
				// After MakePixelPerfect the scale matches the image size; a 630 by 420 image
				// gives ratio 0.5 and ends at 315 by 210.
				float ratioOfPic = 315 / texture.transform.localScale.x;
				texture.transform.localScale = new Vector3(315, texture.transform.localScale.y * ratioOfPic, 1);
			}
		}
		

		yield return null;
		
	}
}
