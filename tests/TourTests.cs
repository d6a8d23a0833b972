// Each test builds the tour with the start's own scene and drives it with the viewer's actions.
// The engine's state is static, so the tests of this one class run one after another.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TourTests
{
    readonly Tour tour = new Tour();
    static MediaPlayerCtrl Player => Object.FindObjectOfType<MediaPlayerCtrl>();
    static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();
    static GameObject Markers(string movie) => SaveManager.Instance.movies.Single(m => m.movieName == movie).Markers;

    [Fact]
    public void StartsOnTheLoopingDefaultVideo()
    {
        Assert.StartsWith("scene Lobby | player lobby.mp4 looping PLAYING volume 1", tour.Status());
        Assert.True(Markers("Lobby").activeSelf);
        Assert.Equal(Tour.Current, Find<Image>("Lobby").color);
        Assert.False(Find<Collider>("Lobby").enabled);
        Assert.Equal(Tour.SphereUVs.Select(uv => new Vector2(1 - uv.x, uv.y)), Find<MeshFilter>("Sphere").mesh.uv);
    }
}
