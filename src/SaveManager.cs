/*
 * A single persistent manager keeps the Movie components found under it and loads the default or a
 * chosen movie or photo into the player. It switches each movie's marker object on and off,
 * recolours the map markers to show the current movie, and turns the volume on or off from the
 * soundOn flag. Awake collects the movies, registers the instance and gathers the map elements,
 * and Start then relies on that data to load the default.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
public class SaveManager : MonoBehaviour {
	/// <summary>
	/// This is static, so it outlives scene loads together with the object kept by
	/// DontDestroyOnLoad.
	/// </summary>
	static SaveManager instance = null;
	[SerializeField] private string defaultMovieName;
	[SerializeField] private string currentMovieName = string.Empty;
	public string lastMovieName;
	public MediaPlayerCtrl player;
	public bool soundOn = true;
	public GameObject currentMarkers;
	public MenuControl menu;
	public GameObject celownik;
	public Movie[] movies;
	
	private Movie defaultMovie;
	/// <summary>
	/// Holds the volume state last applied, so SetVolume runs only when soundOn changes.
	/// </summary>
	private bool soundSet = true;

	public GameObject mapCanvas;
	/// <summary>
	/// Holds only the direct children of mapCanvas; their names are matched against
	/// currentMovieName.
	/// </summary>
	private List<Transform> mapElements;
	public Color mapMarkerDefaultColor;
	public Color mapMarkerCurrentColor;
	public static SaveManager Instance { // gives other scripts access to the Save Manager
		get {
			return instance;
		}
	}
	void Awake() {
		movies = GetComponentsInChildren<Movie>();
		currentMovieName = defaultMovieName;
		lastMovieName = defaultMovieName;
		// If several movies share the default name, the last one wins; if none matches,
		// defaultMovie stays null.
		foreach(Movie movie in movies) {
			if (movie.movieName == defaultMovieName) {
				defaultMovie = movie;
			}
			Debug.Log(movie.movieName);
		}
		// A duplicate is destroyed and leaves instance to the manager kept from the first scene.
		if (instance != null && instance != this) {
			Destroy(this.gameObject);
			return;
		}
		instance = this;
		DontDestroyOnLoad(this.gameObject);
		// Only the kept instance reaches this line, so only its player has OnEnd set.
		player.OnEnd = ReturnToDefault; // if movie ends, play the default movie
		Transform[] children = mapCanvas.GetComponentsInChildren<Transform>();
		mapElements = new List<Transform>();
		foreach (Transform child in children) {
			// GetComponentsInChildren also returns mapCanvas itself and deeper descendants, and
			// this parent check drops them.
			if(child.parent == mapCanvas.transform) {
				mapElements.Add(child);
			}
		}
	}
	void Start () {
		UpdateMap();
		// Runs after Awake, so mapElements and defaultMovie are already filled.
		ReturnToDefault();
	}
	public void ReturnToDefaultMovie() {
		ChangeMovie(defaultMovieName);
	}
	private void ReturnToDefault() {

		Debug.Log("Return to default function");
		currentMovieName = defaultMovieName;
		if (currentMarkers != null) {
			currentMarkers.SetActive(false);
		}
		celownik.SetActive(true); // show cursor

		// The default movie loops, and other movies are loaded with looping off.
		player.m_bLoop = true;
		defaultMovie.Markers.SetActive(true);
		currentMarkers = defaultMovie.Markers;
		// When a photo is set, the flags choose stereo or mono; if neither flag is set, nothing is
		// loaded.
		if (defaultMovie.photo != null) {
			if (defaultMovie.isPhotoStereo) {
				player.LoadStereoPhoto(defaultMovie.photo);
			} else if (defaultMovie.isPhoto) {
				player.LoadPhoto(defaultMovie.photo);
			}
		}
		else {
			Debug.Log("wtf");
			player.Load(defaultMovie.path);
		}
		UpdateMap();
	}
	void Update() {
		if (player != null)
		{
			// When soundOn turns false, the volume is set to 0 once, and soundSet then stops the
			// call from repeating on every frame.
			if (soundSet == true && soundOn == false)
			{
				player.SetVolume(0);
				soundSet = false;
			}
			else if (soundSet == false && soundOn == true)
			{
				player.SetVolume(1);
				soundSet = true;
			}
		}
    }

	void UpdateMap() {
		foreach(Transform child in mapElements) {
			
			// The marker for the current movie gets the highlight colour and has its collider
			// turned off; all the others are reset.
			if (child.name == currentMovieName) {
				child.GetComponent<Image>().color = mapMarkerCurrentColor;
				child.GetComponent<Collider>().enabled = false;
			} else {
				child.GetComponent<Image>().color = mapMarkerDefaultColor;
				child.GetComponent<Collider>().enabled = true;
			}
		}
	}
	public void ReturnToPrevious()
    {
	    if (currentMarkers != null) {
			currentMarkers.SetActive(false);
	    }
		// ChangeMovie sets lastMovieName to the current name, so with current A and last B, this
		// call plays B and records A.
		ChangeMovie(lastMovieName);
	}
	public void ChangeMovie(string videoToPlayName) {
		Movie movieToPlay = null;
		// If names repeat, the last match wins.
		foreach(Movie movie in movies) {
			if (videoToPlayName == movie.movieName) {
				movieToPlay = movie;
				Debug.Log(movie.movieName + " foreach");
			}
		}
		if (menu != null) {
			if (menu.getIsPaused() == true) {
				menu.PauseChange();
			}
		}
		
		celownik.SetActive(true); // show cursor
		// This is recorded before the name is checked, so an unknown name still overwrites
		// lastMovieName.
		lastMovieName = currentMovieName;
		if (movieToPlay != null) {
			// This uses the GameObject name, not movieName, and UpdateMap compares it with the map
			// element names.
			currentMovieName = movieToPlay.name;
			Debug.Log("Changing video to " + movieToPlay.path);
			player.m_bLoop = false;
			if (currentMarkers != null) {
				currentMarkers.SetActive(false);
			}
			if (movieToPlay.Markers != null) {
				movieToPlay.Markers.SetActive(true);
				currentMarkers = movieToPlay.Markers;
			}
			// For the default movie, ReturnToDefault turns looping back on and brings back the
			// default markers.
			if (currentMovieName == defaultMovieName) {
				ReturnToDefault();
			} else {
				try {
					if (movieToPlay.photo != null) {
						if (movieToPlay.isPhotoStereo) {
							player.LoadStereoPhoto(movieToPlay.photo);
						} else if (movieToPlay.isPhoto) {
							player.LoadPhoto(movieToPlay.photo);
						}
					}
					else {
						player.Load(movieToPlay.path);
					}
					
					UpdateMap();
				} 
				catch (System.Exception e) {
					Debug.Log("error: "+ e);
				}
			}
		} else {
			// Here the default movie's path is loaded, and the previous markers are shown again.
			Debug.Log("No video with this name found, playing default");
			currentMovieName = defaultMovieName;
			try {
				player.Load(defaultMovie.path);
				UpdateMap();
			} catch (System.Exception e) {
				Debug.Log("error: "+ e);
			}
			if (currentMarkers != null) {
				currentMarkers.SetActive(true);
			}
			// This matches the looping behaviour of ReturnToDefault.
			player.m_bLoop = true;
		}
	}
}
