/*
 * Forwards clicks to _Texture by targetName. The movie surface pauses playback, BtnPlay resumes it
 * and BtnClose stops it; any other name does nothing.
 */
using System;

public class MovieTextureClick : UnityEngine.MonoBehaviour {
    public string targetName;

    public UnityEngine.GameObject _Texture;

    public MovieTextureClick()
    {
    }

    private void OnClick()
    {
        if (this.targetName.Equals("MovieTexture")) {
            this._Texture.SendMessage("OnMoviePause");
            return;
        }
        if (this.targetName.Equals("BtnPlay")) {
            this._Texture.SendMessage("OnMoviePlay");
            return;
        }
        if (this.targetName.Equals("BtnClose")) {
            this._Texture.SendMessage("OnMovieStop");
        }
    }
}
