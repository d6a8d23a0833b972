// Each test builds the tour with the start's own scene and drives it with the viewer's actions.
// The engine's state is static, so the tests of this one class run one after another.
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TourTests
{
    /// <summary>
    /// xUnit builds a new TourTests instance for every test, so each test gets its own Tour and a
    /// fresh run from the start scene.
    /// </summary>
    readonly Tour tour = new Tour();
    static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();
    /// <summary>
    /// Single throws unless exactly one saved movie has this name, so a missing or duplicated movie
    /// fails the test here rather than at a later assertion.
    /// </summary>
    static GameObject Markers(string movie) => SaveManager.Instance.movies.Single(m => m.movieName == movie).Markers;
    static Texture SphereTexture => Find<MeshRenderer>("Sphere").material.mainTexture;
    /// <summary>
    /// Maps a Unity Euler angle from the 0..360 range to -180..180 so that small tilts compare as
    /// signed values; for example 347.2 becomes -12.8, while 90 stays 90.
    /// </summary>
    static float Angle(float degrees) => degrees > 180 ? degrees - 360 : degrees;

    /// <summary>Does the action and returns what the scripts logged meanwhile.</summary>
    string Logged(string action)
    {
        // The writer is restored in finally, so an action that throws cannot leave later tests
        // writing into this capture buffer.
        var console = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        try { tour.Do(action); }
        finally { Console.SetOut(console); }
        return log.ToString();
    }

    [Fact]
    public void StartsOnTheLoopingDefaultVideo()
    {
        Assert.StartsWith("scene Lobby | player lobby.mp4 looping PLAYING volume 1", tour.Status());
        Assert.True(Markers("Lobby").activeSelf);
        Assert.Equal(Tour.Current, Find<Image>("Lobby").color);
        Assert.False(Find<Collider>("Lobby").enabled);
        // The sphere's UVs must equal Tour.SphereUVs with u mirrored to 1 - u and v unchanged.
        Assert.Equal(Tour.SphereUVs.Select(uv => new Vector2(1 - uv.x, uv.y)), Find<MeshFilter>("Sphere").mesh.uv);
    }

    [Fact]
    public void GazeFillsTheProgressAndFiresTheActionAfterTwoSeconds()
    {
        tour.Do("look ToGarden 1");
        // One second of gaze gives half the fill, so the action fires at the two-second mark.
        Assert.Equal(0.5f, tour.progress.fillAmount);
        Assert.Equal(Color.Lerp(Tour.Start, Tour.End, 0.5f), tour.progress.material.GetColor("_Color"));
        // Moving the gaze to another target restarts the timer. The status still shows Lobby, and
        // the fill is 0.5 again after one second on the new marker.
        Assert.StartsWith("scene Lobby", tour.Do("look ToTower 1"));
        Assert.Equal(0.5f, tour.progress.fillAmount);
        // The marker the gaze left returns to its normal scale.
        Assert.Equal(1f, GameObject.Find("ToGarden").transform.localScale.x, 0.0001);
        tour.Do("turn 0 180");
        // Looking away clears the fill. Firing an action also leaves the fill at 0.
        Assert.Equal(0, tour.progress.fillAmount);
        Assert.StartsWith("scene Tower", tour.Do("look ToTower 2"));
        Assert.Equal(0, tour.progress.fillAmount);
    }

    [Fact]
    public void MarkersAndTheMapChangeTheScene()
    {
        var marker = GameObject.Find("ToGarden");
        var arrow = marker.GetComponentInChildren<Animator>();
        var towerArrow = GameObject.Find("ToTower").GetComponentInChildren<Animator>();
        // The two markers are linked both ways, so hovering either one must also speed up the
        // other marker's arrow, as the 1.5 checks below require.
        Find<markerAnimations>("ToGarden").otherAnimator = Find<markerAnimations>("ToTower");
        Find<markerAnimations>("ToTower").otherAnimator = Find<markerAnimations>("ToGarden");
        tour.Do("look ToGarden 1");
        Assert.Equal(1.1f, marker.transform.localScale.x, 0.0001);
        Assert.Equal(1.5f, arrow.speed);
        Assert.Equal(1.5f, towerArrow.speed);
        // A look with no duration completes the gaze that has already run for one second.
        Assert.StartsWith("scene Garden | player photo garden.jpg PLAYING", tour.Do("look ToGarden"));
        Assert.Equal(1f, marker.transform.localScale.x, 0.0001);
        Assert.Equal(1f, arrow.speed);
        Assert.Equal(1f, towerArrow.speed);
        Assert.False(Markers("Lobby").activeSelf);
        Assert.True(Markers("Garden").activeSelf);
        Assert.Equal(Tour.Current, Find<Image>("Garden").color);
        Assert.False(Find<Collider>("Garden").enabled);
        // The scene that was left gets its white map button and its enabled collider back. The
        // current scene's button stays tinted and cannot be clicked.
        Assert.Equal(Color.white, Find<Image>("Lobby").color);
        Assert.True(Find<Collider>("Lobby").enabled);
        Assert.Equal("garden.jpg", SphereTexture.name);

        // Jumps straight from Garden to Tower through the map. Tower is shown as a stereo photo.
        Assert.StartsWith("scene Tower | player stereo photo tower.jpg PLAYING", tour.Do("look Tower 2"));
        Assert.Equal("tower.jpg", SphereTexture.name);
    }

    [Fact]
    public void ReturnExitAndTheEndOfAMovieGoBack()
    {
        tour.Do("look ToGarden 2");
        tour.Do("look Tower 2");
        // Return goes to the previous scene, Garden. Exit goes to the default Lobby instead.
        Assert.StartsWith("scene Garden | player photo garden.jpg", tour.Do("look Return 2"));
        Assert.StartsWith("scene Lobby | player lobby.mp4 looping PLAYING", tour.Do("look Exit 2"));
        tour.Do("look ToQuiz 2");
        // The end of the quiz movie falls back to the looping Lobby video.
        Assert.StartsWith("scene Lobby | player lobby.mp4 looping PLAYING", tour.Do("end"));
        Assert.Equal(Tour.Current, Find<Image>("Lobby").color);

        var before = tour.Status();
        // An end event on the looping default must change nothing and must not log the return
        // message.
        Assert.DoesNotContain("Return to default", Logged("end"));
        Assert.Equal(before, tour.Status());
    }

    [Fact]
    public void LookingDownReachesThePauseMenu()
    {
        var pause = GameObject.Find("PauseMenu").transform;
        var control = Find<MenuControl>("MenuButton");
        var hitbox = control.GetComponent<Collider>();
        var sprite = control.GetComponent<SpriteRenderer>();
        // Tilting the head reveals the menu button. The pause menu has not yet turned with the
        // head's yaw.
        tour.Do("turn 40 30");
        Assert.True(hitbox.enabled);
        Assert.True(sprite.color.a > 0);
        Assert.Equal(0, pause.eulerAngles.y, 0.01);

        // The two-second turn to a smaller tilt hides and disables the button again. The pause
        // menu follows the yaw to 90 while staying level.
        tour.Do("turn 10 90 2");
        Assert.False(hitbox.enabled);
        Assert.Equal(0, sprite.color.a);
        Assert.Equal(0, Angle(pause.eulerAngles.x), 0.01);
        Assert.Equal(90, pause.eulerAngles.y, 0.01);

        Assert.Contains("pause menu shown", tour.Do("look MenuButton"));
        Assert.True(control.menu.activeSelf);
        Assert.True(control.progressCircle.activeSelf);
        // The button stays disabled while the menu is open, and its look sound has played once.
        Assert.False(hitbox.enabled);
        Assert.Equal(1, control.audioOnLook.timesPlayed);
        tour.Do("wait 1");
        Assert.Equal(0, sprite.color.a);

        // A click toggles the menu. Both Resume and Hide close it by gaze.
        Assert.Contains("pause menu hidden", tour.Do("click"));
        Assert.False(control.menu.activeSelf);
        Assert.Contains("pause menu shown", tour.Do("click"));
        Assert.Contains("pause menu hidden", tour.Do("look Resume 2"));
        tour.Do("click");
        Assert.Contains("pause menu hidden", tour.Do("look Hide 2"));
    }

    [Fact]
    public void TheSoundButtonTogglesTheVolume()
    {
        // The click opens the pause menu first, so the Sound button can be gazed at.
        tour.Do("click");
        var sound = Find<SoundChange>("Sound");
        var icon = sound.GetComponent<SpriteRenderer>();
        // The trailing space keeps the check to an exact volume of 0 and stops it matching longer
        // values that begin with 0.
        Assert.Contains("volume 0 ", tour.Do("look Sound 2"));
        Assert.Equal(sound.soundOFF, icon.sprite);
        Assert.Contains("volume 1 ", tour.Do("look Sound 2"));
        Assert.Equal(sound.soundON, icon.sprite);
    }

    [Fact]
    public void ThePointerAndTheLabelsFollowTheGaze()
    {
        var garden = GameObject.Find("ToGarden").GetComponentInChildren<ShowText>().transform;
        var tower = GameObject.Find("ToTower").GetComponentInChildren<ShowText>().transform;
        // This is the unit vector from the label to the origin. Each label's forward direction
        // must point back along it.
        var toCamera = System.Numerics.Vector3.Normalize(new System.Numerics.Vector3(-garden.position.x, -garden.position.y, -garden.position.z));
        Assert.Equal(toCamera.X, garden.forward.x, 0.001);
        Assert.Equal(toCamera.Y, garden.forward.y, 0.001);
        Assert.Equal(toCamera.Z, garden.forward.z, 0.001);
        // Gazing at a marker turns the pointer on and shows only that marker's label. Moving to
        // the other marker hides the first label.
        Assert.Contains("pointer on", tour.Do("look ToTower 0.5"));
        Assert.True(tower.GetChild(0).gameObject.activeSelf);
        tour.Do("look ToGarden 0.5");
        Assert.True(garden.GetChild(0).gameObject.activeSelf);
        Assert.False(tower.GetChild(0).gameObject.activeSelf);
        Assert.Contains("pointer off", tour.Do("turn 0 180"));
        Assert.False(garden.GetChild(0).gameObject.activeSelf);
    }

    [Fact]
    public void TheScrollbarDrivesTheProgressCircles()
    {
        // A scroll value of 0.5 sets the fill, the colour blend and the material colour halfway,
        // with the shader angle at 0.
        tour.Do("scroll 0.5");
        Assert.Equal(Image.Type.Filled, tour.circle.type);
        Assert.Equal(0.5f, tour.circle.fillAmount);
        Assert.Equal(Color.Lerp(Tour.Start, Tour.End, 0.5f), tour.circle.color);
        Assert.Equal(Color.Lerp(Tour.Start, Tour.End, 0.5f), tour.circleMaterial.GetColor("_Color"));
        Assert.Equal(0f, tour.circleMaterial.GetFloat("_Angle"));
        tour.Do("scroll 0");
        // A scroll value of 0 is held at a fill of 0.001 rather than 0, and the angle goes to
        // -3.14.
        Assert.Equal(0.001f, tour.circle.fillAmount);
        Assert.Equal(-3.14f, tour.circleMaterial.GetFloat("_Angle"));
    }

    [Fact]
    public void TheMouseTurnsAndMovesTheHead()
    {
        var head = Camera.main.transform;
        // Dragging with the right button by 320 by 72 yaws the head 32 degrees and pitches it to
        // -12.8 with no roll.
        tour.Do("drag right 320 72");
        Assert.Equal(32, head.eulerAngles.y, 0.01);
        Assert.Equal(-12.8, Angle(head.eulerAngles.x), 0.01);
        Assert.Equal(0, Angle(head.eulerAngles.z), 0.01);

        // Dragging with the middle button by the same 72 moves the head 12.8 units along its
        // forward direction.
        tour.Do("drag middle 0 72");
        Assert.Equal(12.8 * head.forward.x, head.position.x, 0.01);
        Assert.Equal(12.8 * head.forward.y, head.position.y, 0.01);
        Assert.Equal(12.8 * head.forward.z, head.position.z, 0.01);
    }

    [Fact]
    public void TheMenuScenePlaysItsVideo()
    {
        tour.Do("click");
        tour.Do("look MenuScene 2");
        // The Menu scene's status is read once the gaze has left the menu button.
        Assert.StartsWith("scene Menu | player video.mp4 PLAYING", tour.Do("turn 0 180"));
        var manager = SaveManager.Instance;
        Assert.True(manager);
        // A second SaveManager must not replace the existing Instance.
        new GameObject("SaveManager").AddComponent<SaveManager>();
        var quit = new GameObject("Quit");
        quit.transform.localPosition = new Vector3(5, 0, 0);
        quit.AddComponent<BoxCollider>();
        var exit = quit.AddComponent<Buttons>();
        exit.button = ButtonsGUI.Exit;
        exit.player = quit.AddComponent<MediaPlayerCtrl>();
        exit.rend = quit.AddComponent<MeshRenderer>();
        // A runtime-built Exit button that nobody gazes at must not request quitting.
        tour.Do("wait 0.1");
        Assert.Same(manager, SaveManager.Instance);
        Assert.False(Engine.quitRequested);

        var buttons = Find<Buttons>("Screen");
        var angle = Find<Renderer>("ProgressCircle").material;
        tour.Do("look Screen 1");
        // One second on Screen swaps in the look material and sets the progress angle to 0.
        Assert.Same(buttons.mLook, buttons.rend.sharedMaterial);
        Assert.Equal(0f, angle.GetFloat("_Angle"));
        // Looking away logs the loss exactly once, restores the Screen material and resets the
        // angle to -3.14.
        Assert.Single(Regex.Matches(Logged("turn 0 180"), "Look Lost in"));
        Assert.Equal("Screen", buttons.rend.sharedMaterial.name);
        Assert.Equal(-3.14f, angle.GetFloat("_Angle"));

        // The end of the menu video opens the pause menu, and two seconds on Quit then requests
        // quitting.
        Assert.Contains("pause menu shown", tour.Do("end"));
        tour.Do("look Quit 2");
        Assert.True(Engine.quitRequested);
    }

    [Fact]
    public void AnUnknownMovieNamePlaysTheDefaultAndKeepsTheWayBack()
    {
        tour.Do("look ToTower 2");
        // The Garden button now names a movie that does not exist.
        Tour.Set(Find<Navigator>("Garden"), "movieNameToPlay", "Nowhere");
        Assert.Contains("No video with this name found, playing default", Logged("look Garden 2"));
        // The scene label stays Tower while the default lobby video plays, and Return still goes
        // back to the tower photo.
        Assert.StartsWith("scene Tower | player lobby.mp4 looping PLAYING", tour.Status());
        Assert.StartsWith("scene Tower | player stereo photo tower.jpg", tour.Do("look Return 2"));
    }
}
