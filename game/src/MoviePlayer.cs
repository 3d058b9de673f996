/*
 * Starts a movie. Play sets the static isMoviePlayer flag even when the path is empty, replaces
 * '|' with its URL escape %7C, and broadcasts Play with the path to a new MovieTexture prefab.
 */
using System;

public class MoviePlayer : UnityEngine.MonoBehaviour {
    public static bool isMoviePlayer;

    public MoviePlayer()
    {
    }

    public static void Play(string path, int constrolModeIndex)
    {
        MoviePlayer.isMoviePlayer = true;
        if (string.IsNullOrEmpty(path)) {
            return;
        }
        path = path.Replace("|", "%7C");
        UnityEngine.GameObject gameObject = UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("Prefabs/MovieTexture")) as UnityEngine.GameObject;
        if (gameObject != null) {
            gameObject.BroadcastMessage("Play", path);
        }
    }
}
