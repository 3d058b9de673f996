/*
 * Loads an image file from disk into a texture, uploads it as a PNG form field through the request
 * factory, and shows it on the shared static UITexture only after a successful response.
 * ShowPhotoGallery only sets a static flag.
 */
using System.Collections;
using UnityEngine;

public class PhotoGalleryManager : MonoBehaviour {
	public static UITexture texture;
	public static bool isGalleryManager = false;
	public static void ShowPhotoGallery()
	{
		isGalleryManager = true;
	}

	static int textureWidth = 200;
	static int textureHeight = 200;

	private IEnumerator GetTexture (string imagePath) {
		// The 200x200 size is only a starting size; LoadImage replaces it with the image's own
		// dimensions.
		Texture2D t2d = new Texture2D(textureWidth, textureHeight, TextureFormat.RGBA32, false);
		t2d.LoadImage(System.IO.File.ReadAllBytes(imagePath));
		t2d.Apply();

		WWWForm formData = new WWWForm();
		formData.AddBinaryData("file", t2d.EncodeToPNG(), "myprofile.png", "image/png");
		WWW www = WWWFactory.create("tp1051", formData);
		yield return www;
		// On a failed upload the texture is destroyed and the shared UITexture keeps its previous
		// image.
		if(!string.IsNullOrEmpty(www.error)) {
			Destroy(t2d);
			yield break;
		}
		texture.mainTexture = t2d;
	}
}
