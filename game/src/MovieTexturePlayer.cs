/*
 * Plays a movie full screen on a UITexture and removes the whole player when the movie ends or is
 * closed. Start switches the battle socket channel to MOVIE and sizes the object and its collider
 * to the screen. Play is a coroutine that loads the file through WWW, waits until it is ready,
 * then starts video and audio together. Click messages pause, resume or stop playback. OnDestroy
 * restores channel state NONE and notifies the to-do check scene or the chapter list.
 */
using System;
using System.Collections;
using System.IO;

public class MovieTexturePlayer : UnityEngine.MonoBehaviour {
    private UnityEngine.MovieTexture movieTexture;

    /// <summary>
    /// True while playback should run. Update destroys the player when this is set but the movie
    /// has stopped, so pausing clears it first.
    /// </summary>
    private bool playBack;

    public UnityEngine.GameObject PlayCloseBtn;

    public MovieTexturePlayer()
    {
    }

    private void Start()
    {
        BattleSocketManager.ChangeChannelState(com.timecontents.tp.client.SessionStateType.MOVIE);
        this.PlayCloseBtn.SetActive(false);
        this.transform.localScale = new UnityEngine.Vector3((float)UnityEngine.Screen.width, (float)UnityEngine.Screen.height, 1f);
        UnityEngine.BoxCollider component = base.GetComponent<UnityEngine.BoxCollider>();
        component.size = new UnityEngine.Vector3((float)UnityEngine.Screen.width, (float)UnityEngine.Screen.height, 1f);
    }

    private IEnumerator Play(string path)
    {
        if (path.EndsWith(".mp4")) {
            // A .mp4 path is loaded as .ogv instead; e.g. a.mp4 becomes a.ogv.
            path = Path.ChangeExtension(path, ".ogv");
        }
        UnityEngine.WWW www = new UnityEngine.WWW(path);
        this.movieTexture = www.movie;
        while (!this.movieTexture.isReadyToPlay) {
            yield return null;
        }
        UITexture texture = base.GetComponent<UITexture>();
        texture.mainTexture = this.movieTexture;
        base.audio.clip = this.movieTexture.audioClip;
        this.movieTexture.Play();
        base.audio.Play();
        this.playBack = true;
    }

    private void OnMoviePlay()
    {
        if (!this.movieTexture.isPlaying) {
            this.playBack = true;
            this.PlayCloseBtn.SetActive(false);
            this.movieTexture.Play();
            base.audio.Play();
        }
    }

    private void OnMoviePause()
    {
        if (this.movieTexture.isPlaying) {
            this.playBack = false;
            this.PlayCloseBtn.SetActive(true);
            this.movieTexture.Pause();
            base.audio.Pause();
        }
    }

    private void OnMovieStop()
    {
        this.movieTexture.Stop();
        base.audio.Stop();
        // Destroys the root so the whole prefab instance goes, and OnDestroy then runs.
        UnityEngine.Object.Destroy(base.gameObject.transform.root.gameObject);
    }

    private void Update()
    {
        if (this.playBack && !this.movieTexture.isPlaying) {
            UnityEngine.Object.Destroy(base.gameObject.transform.root.gameObject);
        }
    }

    private void OnDestroy()
    {
        BattleSocketManager.ChangeChannelState(com.timecontents.tp.client.SessionStateType.NONE);
        if (UnityEngine.Application.loadedLevelName == Scene.SC_TODO_CHK.Attribute()) {
            UnityEngine.GameObject gameObject = UnityEngine.GameObject.FindGameObjectWithTag("TodoCheck");
            if (gameObject != null) {
                gameObject.SendMessage("VersionCheck", "tp1000");
            }
        }
        UnityEngine.GameObject chapterList = UnityEngine.GameObject.FindGameObjectWithTag("RootChapterList");
        if (chapterList != null) {
            chapterList.SendMessage("BGMPlay");
        }
    }
}
