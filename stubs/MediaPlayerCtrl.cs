// Stand-in for the MediaPlayerCtrl movie-player plug-in, which can't be had here. It decodes
// nothing: a load shows that file or photo and plays it, and the host says when a movie ends (End).
using UnityEngine;

public class MediaPlayerCtrl : MonoBehaviour
{
    public enum MEDIAPLAYER_STATE { NOT_READY, PLAYING, PAUSED, STOPPED }

    public System.Action OnEnd;
    public bool m_bLoop;
    /// <summary>What is loaded: the file's name, or "photo" or "stereo photo" and the photo's name.</summary>
    public string shown;
    public float volume = 1;
    MEDIAPLAYER_STATE state;
    Texture texture;

    public void Load(string fileName) => Show(fileName, new Texture { name = fileName });
    public void LoadPhoto(Texture photo) => Show("photo " + photo.name, photo);
    public void LoadStereoPhoto(Texture photo) => Show("stereo photo " + photo.name, photo);

    void Show(string what, Texture picture)
    {
        shown = what;
        texture = picture;
        Play();
    }

    public void Play() => state = MEDIAPLAYER_STATE.PLAYING;
    public void Pause() => state = MEDIAPLAYER_STATE.PAUSED;
    public void SetVolume(float value) => volume = value;
    public MEDIAPLAYER_STATE GetCurrentState() => state;
    public Texture GetVideoTexture() => texture;

    /// <summary>The movie has reached its end: a looping player starts it over, any other stops and calls OnEnd.</summary>
    public void End()
    {
        if (m_bLoop) { Play(); return; }
        state = MEDIAPLAYER_STATE.STOPPED;
        OnEnd?.Invoke();
    }
}
