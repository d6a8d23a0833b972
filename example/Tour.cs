// Plays the engine's part for the tour: builds its scenes as the scene files would set them, with
// blank placeholder art, runs frames of a fixed length and feeds the viewer's head and mouse.
using System;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the tour scene from code, wires its scripts the way the scene file would, and drives it
/// frame by frame. The only outside inputs are the head camera's rotation, the mouse (Input.held
/// and Input.mousePosition) and the scrollbar's value.
/// </summary>
public class Tour
{
    /// <summary>
    /// Every command is turned into a whole number of frames of this length. For example, `look`'s
    /// default of 3 seconds is 96 frames, and 0.01 seconds rounds to 0 frames, so nothing runs.
    /// </summary>
    public const float FrameLength = 1f / 32;
    /// <summary>
    /// This array is cloned onto the sphere's mesh, so a script that edits the mesh's uv array in
    /// place leaves this shared array as it was.
    /// </summary>
    public static readonly Vector2[] SphereUVs = { new Vector2(0, 0), new Vector2(0.25f, 1), new Vector2(1, 0.5f) };
    /// <summary>
    /// Start and End are given to ButtonFinder and to both circle binders; Current is what
    /// SaveManager gets as the current map marker's colour.
    /// </summary>
    public static readonly Color Start = new Color(1, 0, 0, 1), End = new Color(0, 1, 0, 1), Current = new Color(1, 0.5f, 0, 1);
    /// <summary>
    /// Handles on the Image given to ButtonFinder as its progress, on the Image given to
    /// BindCircleForImage, and on the material given to BindCircleForShader, so they can be read
    /// from outside.
    /// </summary>
    public Image progress, circle;
    public Material circleMaterial;
    /// <summary>
    /// Kept so that the `scroll` command can set the value the circle binders read.
    /// </summary>
    Scrollbar scrollbar;

    /// <summary>Builds the tour scene and runs its first frame.</summary>
    public Tour()
    {
        // Destroys whatever an earlier Tour left and sets time and input back to zero, so every
        // Tour starts at time 0.
        Engine.Reset();
        Engine.scene = "Tour";
        // When a script calls SceneManager.LoadScene, the engine destroys, at the end of that
        // frame, every root object not kept by DontDestroyOnLoad, then calls this; only "Menu"
        // builds anything.
        Engine.BuildScene = name => { if (name == "Menu") BuildMenu(); };
        BuildTour();
        // One frame gives every script its Awake and Start before the first Status reads the
        // scene.
        Run(FrameLength);
    }

    /// <summary>Sets a field as a scene file does, a private [SerializeField] one too.</summary>
    public static void Set(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);

    /// <summary>
    /// The parent is set before localPosition, so the position is relative to the parent, or in
    /// world space when parent is null.
    /// </summary>
    static GameObject Make(string name, Transform parent, Vector3 position = default)
    {
        var o = new GameObject(name);
        o.transform.SetParent(parent);
        o.transform.localPosition = position;
        return o;
    }

    /// <summary>A point 5 away from the viewer at the given angles.</summary>
    static Vector3 At(float pitch, float yaw) => Quaternion.Euler(pitch, yaw, 0) * new Vector3(0, 0, 5);

    /// <summary>
    /// Hands the same object back so that it can be made and hidden in one expression. Until a
    /// script activates it, GameObject.Find, FindObjectOfType, raycasts and the frame loop all skip
    /// it and its children.
    /// </summary>
    static GameObject Hidden(GameObject o)
    {
        o.SetActive(false);
        return o;
    }

    /// <summary>
    /// The box collider is what lets the head's ray hit the button.
    /// </summary>
    static T Button<T>(Transform parent, string name, Vector3 position) where T : Component, new()
    {
        var o = Make(name, parent, position);
        o.AddComponent<BoxCollider>();
        return o.AddComponent<T>();
    }

    void BuildTour()
    {
        // The map comes first, so that `look NAME` finds a map marker before the movie of its name.
        var map = Make("Map", null);
        map.AddComponent<Canvas>();
        string[] movies = { "Lobby", "Garden", "Tower", "Quiz" };
        for (int i = 0; i < movies.Length; i++)
        {
            // Map markers sit in a row at x = 2i − 3, that is −3, −1, 1 and 3, at height 3 and
            // depth 5.
            var marker = Button<Navigator>(map.transform, movies[i], new Vector3(2 * i - 3, 3, 5));
            marker.type = Navigation.ChangeVideo;
            marker.gameObject.AddComponent<Image>();
        }

        var head = Make("Head", null);
        head.AddComponent<Camera>();
        var finder = head.AddComponent<ButtonFinder>();
        // With every bit set, objects on any layer pass the raycast's layer test.
        finder.mask = -1;
        finder.progress = progress = Make("Progress", head.transform).AddComponent<Image>();
        Set(finder, "start", Start);
        Set(finder, "end", End);
        var hider = head.AddComponent<PointerHider>();
        hider.mask = -1;
        hider.pointer = Make("Pointer", head.transform).AddComponent<Image>();
        head.AddComponent<MouseMove>();
        var cursor = Make("Cursor", head.transform);
        cursor.AddComponent<CursorKinect_menu>();

        var sphere = Make("Sphere", null);
        var player = sphere.AddComponent<MediaPlayerCtrl>();
        sphere.AddComponent<MeshFilter>().mesh.uv = (Vector2[])SphereUVs.Clone();
        sphere.AddComponent<MeshRenderer>().sharedMaterial = new Material { name = "Sphere" };
        sphere.AddComponent<SphereMirror>();
        sphere.AddComponent<VideoCopyTexture>().m_srcVideo = player;

        var manager = Make("SaveManager", null);
        var save = manager.AddComponent<SaveManager>();
        Set(save, "defaultMovieName", movies[0]);
        save.player = player;
        save.celownik = cursor;
        save.mapCanvas = map;
        save.mapMarkerDefaultColor = Color.white;
        save.mapMarkerCurrentColor = Current;
        for (int i = 0; i < movies.Length; i++)
        {
            var o = Make(movies[i], manager.transform);
            // Only Quiz (i = 3) gets a MovieWithQuestion. Garden (i = 1) is a photo and Tower (i =
            // 2) a stereo photo, both given a texture such as "garden.jpg"; Lobby and Quiz get a
            // path such as "lobby.mp4".
            var movie = i == 3 ? o.AddComponent<MovieWithQuestion>() : o.AddComponent<Movie>();
            movie.movieName = movies[i];
            movie.isPhoto = i == 1;
            movie.isPhotoStereo = i == 2;
            if (i == 1 || i == 2) movie.photo = new Texture { name = movies[i].ToLowerInvariant() + ".jpg" };
            else movie.path = movies[i].ToLowerInvariant() + ".mp4";
            var markers = movie.Markers = Make(movies[i] + "Markers", o.transform);
            // Only Lobby's marker group stays active. Each other movie's group starts hidden and
            // holds a Return button at yaw −20 and an Exit button at yaw 20.
            if (i > 0)
            {
                Hidden(markers);
                Button<ReturnButton>(markers.transform, "Return", At(0, -20));
                Button<ExitToDefaultButton>(markers.transform, "Exit", At(0, 20));
                continue;
            }
            // Lobby gets one Navigator for each other movie, at yaw 40, 80 and 120 (j = 1..3),
            // with zoom on, a look sound, an animated arrow and a hidden label text.
            for (int j = 1; j < movies.Length; j++)
            {
                var marker = Button<Navigator>(markers.transform, "To" + movies[j], At(0, 40 * j));
                marker.type = Navigation.ChangeVideo;
                marker.isZoomOn = true;
                marker.audioOnLook = marker.gameObject.AddComponent<AudioSource>();
                Set(marker, "movieNameToPlay", movies[j]);
                marker.gameObject.AddComponent<markerAnimations>();
                Make("Arrow", marker.transform).AddComponent<Animator>();
                var label = Make("Label", marker.transform, new Vector3(0, 1, 0));
                label.AddComponent<Canvas>();
                label.AddComponent<ShowText>();
                label.AddComponent<RotateToPlayer>();
                Hidden(Make("Text", label.transform));
            }
        }

        var pause = Make("PauseMenu", null);
        var rotate = pause.AddComponent<RotateAround>();
        var control = Button<MenuControl>(pause.transform, "MenuButton", At(40, 0));
        var button = control.gameObject;
        // With its collider disabled the ray can't hit the menu button at the start, and its
        // sprite starts fully transparent.
        button.GetComponent<Collider>().enabled = false;
        button.AddComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
        (rotate.sprite = button.AddComponent<SpriteFade>()).duration = 1;
        button.AddComponent<Animator>();
        control.audioOnLook = button.AddComponent<AudioSource>();
        control.player = player;
        var left = Make("MenuLeft", pause.transform, At(40, -20));
        left.AddComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
        (rotate.spriteleft = left.AddComponent<SpriteFade>()).duration = 1;
        control.anim2 = left.AddComponent<Animator>();
        // The progress circle sits at pitch 30, the menu's buttons at pitch 15 and yaw −30, −10,
        // 10 and 30, and both start hidden.
        control.progressCircle = Hidden(Make("ProgressCircle", pause.transform, At(30, 0)));
        var menu = control.menu = Hidden(Make("Menu", pause.transform));
        // SaveManager and the pause menu share this one MenuControl.
        save.menu = control;
        Button<Navigator>(menu.transform, "Resume", At(15, -30)).type = Navigation.Resume;
        var sound = Button<SoundChange>(menu.transform, "Sound", At(15, -10));
        sound.gameObject.AddComponent<SpriteRenderer>();
        sound.soundON = new Sprite { name = "SoundOn" };
        sound.soundOFF = new Sprite { name = "SoundOff" };
        Button<MenuHider>(menu.transform, "Hide", At(15, 10));
        Button<Navigator>(menu.transform, "MenuScene", At(15, 30)).type = Navigation.Menu;

        // Both circle binders share one Scrollbar and get the same Start and End colours.
        var bar = Make("Scrollbar", null);
        scrollbar = bar.AddComponent<Scrollbar>();
        var forImage = bar.AddComponent<BindCircleForImage>();
        Set(forImage, "CircleImage", circle = Make("Circle", bar.transform).AddComponent<Image>());
        Set(forImage, "start", Start);
        Set(forImage, "end", End);
        var forShader = bar.AddComponent<BindCircleForShader>();
        Set(forShader, "CircleMaterial", circleMaterial = new Material { name = "Circle" });
        Set(forShader, "start", Start);
        Set(forShader, "end", End);
    }

    /// <summary>
    /// Builds the Menu scene when a script loads it. Objects kept by DontDestroyOnLoad live on
    /// beside it.
    /// </summary>
    void BuildMenu()
    {
        var head = Make("MenuHead", null);
        head.AddComponent<Camera>();
        var finder = head.AddComponent<ButtonFinder>();
        finder.mask = -1;
        var circ = Make("ProgressCircle", head.transform);
        circ.AddComponent<MeshRenderer>();
        finder.circ = circ.AddComponent<CirceleControll>();

        // The Screen button sits straight ahead of the viewer, 5 in front, at At(0, 0).
        var buttons = Button<Buttons>(null, "Screen", At(0, 0));
        var screen = buttons.gameObject;
        buttons.button = ButtonsGUI.Play;
        buttons.player = screen.AddComponent<MediaPlayerCtrl>();
        buttons.rend = Make("Picture", screen.transform).AddComponent<MeshRenderer>();
        buttons.rend.sharedMaterial = new Material { name = "Screen" };
        buttons.mLook = new Material { name = "Look" };
        screen.AddComponent<SpriteRenderer>();
        screen.AddComponent<SpriteFade>();
        var control = screen.AddComponent<MenuControl>();
        control.anim2 = screen.AddComponent<Animator>();
        control.player = buttons.player;
        control.menu = Hidden(Make("MenuPanel", null));
        control.progressCircle = Hidden(Make("MenuProgress", null));
    }

    /// <summary>
    /// Rounds to whole frames (1 second is 32 frames, 0.5 is 16) and stops early once a script has
    /// called Application.Quit.
    /// </summary>
    void Run(float seconds)
    {
        for (int i = (int)MathF.Round(seconds / FrameLength); i > 0 && !Engine.quitRequested; i--)
            Engine.Frame(FrameLength);
    }

    /// <summary>Does one of the viewer's actions and tells what the viewer has then.</summary>
    public string Do(string line)
    {
        // Empty entries are dropped, so extra spaces don't matter. An empty line leaves no words,
        // so words[0] throws IndexOutOfRangeException, which becomes "can't read".
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // The invariant culture reads "0.5" the same on every machine; an unreadable number throws
        // FormatException.
        float Number(int i) => float.Parse(words[i], CultureInfo.InvariantCulture);
        float Seconds(int i, float fallback) => words.Length > i ? Number(i) : fallback;
        try
        {
            switch (words[0])
            {
                case "look":
                    // Gives null when no active object has that name, and the throw turns that
                    // into "can't read".
                    var target = GameObject.Find(words[1]) ?? throw new FormatException();
                    var seconds = Seconds(2, 3);
                    Camera.main.transform.LookAt(target.transform.position);
                    Run(seconds);
                    break;
                case "turn":
                    // The arguments are pitch and then yaw, and a positive pitch looks down. For
                    // example, `turn 40 0` faces the menu button at At(40, 0).
                    var turn = Quaternion.Euler(Number(1), Number(2), 0);
                    seconds = Seconds(3, 1);
                    Camera.main.transform.rotation = turn;
                    Run(seconds);
                    break;
                case "click":
                    // The button is held for one frame and released in the next, so
                    // GetMouseButtonDown sees the press in the first frame and GetKeyUp(Mouse0)
                    // sees the release in the second.
                    Input.held[0] = true;
                    Run(FrameLength);
                    Input.held[0] = false;
                    Run(FrameLength);
                    break;
                case "drag":
                    // "right" gives 1 and "middle" gives 2. Every word is read before any input
                    // changes, so an unreadable line leaves the mouse as it was.
                    int button = Array.IndexOf(new[] { "", "right", "middle" }, words[1]);
                    var from = Input.mousePosition;
                    var move = new Vector3(Number(2), Number(3), 0);
                    seconds = Seconds(4, 1);
                    Input.held[button] = true;
                    Run(FrameLength);
                    // The mouse jumps by the whole move after one frame with the button down. It
                    // then stays there for the given seconds, and is released and put back in the
                    // last frame.
                    Input.mousePosition = from + move;
                    Run(seconds);
                    Input.held[button] = false;
                    Input.mousePosition = from;
                    Run(FrameLength);
                    break;
                case "scroll":
                    scrollbar.value = Number(1);
                    Run(FrameLength);
                    break;
                case "end":
                    // Acts on the first active player. A looping player starts over; any other
                    // stops and calls its OnEnd.
                    UnityEngine.Object.FindObjectOfType<MediaPlayerCtrl>().End();
                    Run(FrameLength);
                    break;
                case "wait":
                    Run(Number(1));
                    break;
                default:
                    throw new FormatException();
            }
        }
        catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
        {
            return "can't read: " + line;
        }
        return Status();
    }

    /// <summary>The scene, what the player shows, whether the pause menu is shown, the pointer and the head's angles.</summary>
    public string Status()
    {
        var player = UnityEngine.Object.FindObjectOfType<MediaPlayerCtrl>();
        var menu = UnityEngine.Object.FindObjectOfType<MenuControl>();
        // Only the tour scene has a PointerHider, so in the Menu scene this is null and the
        // pointer shows as "-".
        var hider = UnityEngine.Object.FindObjectOfType<PointerHider>();
        var head = Camera.main.transform.eulerAngles;
        // Outside the Menu scene, the movie's name comes from the object that holds the current
        // marker group. For example, LobbyMarkers' parent is "Lobby".
        var scene = Engine.scene == "Menu" ? "Menu" : SaveManager.Instance.currentMarkers.transform.parent.name;
        // Angles come out in 0..360 with at most one decimal, so a head pitched 10 up shows as
        // 350.
        return FormattableString.Invariant($"scene {scene} | player {player.shown}{(player.m_bLoop ? " looping" : "")} {player.GetCurrentState()} volume {player.volume} | pause menu {(menu.getIsPaused() ? "shown" : "hidden")} | pointer {(hider == null ? "-" : hider.pointer.enabled ? "on" : "off")} | head {head.x:0.#} {head.y:0.#}");
    }
}
