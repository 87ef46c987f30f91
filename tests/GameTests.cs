/*
 * Tests play the example game through Host and Engine, checking saved progress, tile positions and
 * angles, lit connectors, camera values and the sounds recorded in MasterAudio.played. Each test
 * starts from a wiped prefs file and builds the scene with Start, then feeds input commands
 * through Play and checks the result. The tests share static state (the prefs file, the scene
 * objects, the played list and the static Screen size), so parallel runs are turned off.
 */
using System;
using System.IO;
using UnityEngine;
using DarkTonic.MasterAudio;
using Kirnu;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

// Each test plays the example's scene through the engine's loop, from fresh PlayerPrefs.
public class GameTests
{
	/// <summary>
	/// xUnit makes a new instance for each test, so this runs before every test: prefs point at one
	/// temp file and are cleared, and no progress carries over.
	/// </summary>
	public GameTests ()
	{
		PlayerPrefs.path = Path.Combine (Path.GetTempPath (), "tile-puzzle-test-prefs.txt");
		PlayerPrefs.DeleteAll ();
	}

	/// <summary>
	/// max and current are written only when max is above 1; otherwise the loader starts from empty
	/// prefs and saves max 1, current 1, win 0. Recorded sounds are cleared after the scene
	/// settles, so a test sees only the sounds its own commands cause.
	/// </summary>
	static void Start (int max = 1, int current = 1)
	{
		if (max > 1) {
			PlayerPrefs.SetInt ("max", max);
			PlayerPrefs.SetInt ("current", current);
		}
		Host.Build ();
		Host.Settle ();
		MasterAudio.played.Clear ();
	}

	/// <summary>
	/// Each command is run and settled before the next one, so a second click acts on the state the
	/// first click left.
	/// </summary>
	static void Play (params string[] commands)
	{
		foreach (string command in commands) {
			Host.Run (command);
			Host.Settle ();
		}
	}

	static T Get<T> (string name) => GameObject.Find (name).GetComponent<T> ();
	/// <summary>
	/// Coordinates are rounded to whole units, so small float drift does not break tuple equality.
	/// </summary>
	static (float, float) Position (string name) => (MathF.Round (GameObject.Find (name).transform.position.x), MathF.Round (GameObject.Find (name).transform.position.y));
	/// <summary>
	/// The z angle is rounded and then taken mod 360, so a full turn reads as 0.
	/// </summary>
	static float Angle (string name) => MathF.Round (GameObject.Find (name).transform.rotation.eulerAngles.z) % 360;
	/// <summary>
	/// A tile counts as lit when any entry in its connectors' lit array is true.
	/// </summary>
	static bool Lit (string name) => Array.IndexOf (GameObject.Find (name).GetComponentInChildren<ConnectorsManager> ().lit, true) >= 0;
	static bool Blocked => Get<GameManager> ("GameManager").IsBlocked;

	[Fact]
	public void StartLoadsLevelOneWithFreshProgress ()
	{
		Start ();
		Assert.Equal ((1, 1, 0), (PlayerPrefs.GetInt ("max"), PlayerPrefs.GetInt ("current"), PlayerPrefs.GetInt ("win")));
		Assert.Equal (1, Get<LevelLoader> ("LevelLoader").levelNumber);
		Assert.NotNull (GameObject.Find ("Rot"));
		Assert.False (Blocked);
		Assert.Equal (1.2f, Get<tk2dCamera> ("Camera").ZoomFactor, 3);
		Assert.InRange (Get<MarvelousBloom> ("Camera").threshold, 0.27f, 0.28f);
		GameManager game = Get<GameManager> ("GameManager");
		Assert.Equal (new Color32 (10, 65, 56, 255), (Color32)game.shadows.sharedMaterial.color);
		Assert.Equal (new Color32 (8, 14, 18, 255), (Color32)game.vinieta.color);
	}

	[Fact]
	public void SwapTradesTilesOfOneFamilyAndRefusesAnother ()
	{
		Start ();
		Play ("click A", "click C");
		Assert.Equal (new[] { "click", "deselect" }, MasterAudio.played);
		Assert.Equal ((0, 100), Position ("A"));
		Assert.Equal ((200, 100), Position ("C"));
		// A starts at (0,100) and B at (200,0); after the swap each tile holds the other's place.
		Play ("click A", "click B");
		Assert.Equal ((200, 0), Position ("A"));
		Assert.Equal ((0, 100), Position ("B"));
		Assert.Equal (new[] { "click", "deselect", "click", "szur", "click", "expand multi" }, MasterAudio.played);
		Assert.False (Blocked);
	}

	[Fact]
	public void RotationTileTurnsNinetyDegrees ()
	{
		Start ();
		Play ("click Rot");
		// After the quarter turn the rounded angle is 0 or 360, and both read as 0.
		Assert.Equal (0, Angle ("Rot"));
		Assert.Equal ("rot", MasterAudio.played [0]);
	}

	[Fact]
	public void RemoteRotateTurnsThePickedTile ()
	{
		Start ();
		Play ("click B", "click RR");
		// Only the picked tile B turns, to 270; B keeps its place and RR itself stays at 0.
		Assert.Equal (270, Angle ("B"));
		Assert.Equal ((200, 0), Position ("B"));
		Assert.Equal (0, Angle ("RR"));
	}

	[Fact]
	public void LeverTurnsThePlaneThatSnapsAndRechecks ()
	{
		Start (2, 2);
		// No Settle is run here, so the mid-move state can be checked: input is blocked and the
		// lever is partway, between 45 and 60.
		Host.Run ("drag Lever 60");
		Assert.True (Blocked);
		Assert.InRange (GameObject.Find ("Lever").transform.localEulerAngles.y, 45, 60);
		Host.Settle ();
		Assert.Equal (90, GameObject.Find ("TilesToRotate").transform.localEulerAngles.y, 2);
		// DeltaAngle reads 360 and 0 as the same, so the lever counts as back at rest.
		Assert.Equal (0, Mathf.DeltaAngle (0, GameObject.Find ("Lever").transform.localEulerAngles.y), 2);
		Assert.True (Lit ("P") && Lit ("S"));
		Assert.Equal (new[] { "expand multi" }, MasterAudio.played);
		Assert.False (Blocked);
		// A half turn leaves P's line where it was: its edge connectors were let go and connect again.
		Host.Run ("drag Lever 180");
		Assert.False (Lit ("P"));
		MasterAudio.played.Clear ();
		Host.Settle ();
		Assert.Equal (new[] { "expand" }, MasterAudio.played);
	}

	[Fact]
	public void ConnectionsSoundAndAWinLoadsTheNextLevel ()
	{
		Start ();
		Play ("click B", "click RR");
		Assert.Equal (new[] { "click", "collapse" }, MasterAudio.played);
		Play ("click A", "click B");
		Assert.False (GameObject.Find ("A").GetComponentInChildren<ConnectorsManager> ().inClosedPattern);
		MasterAudio.played.Clear ();
		Play ("click Rot");
		Assert.Equal (new[] { "rot", "closedline1", "expand multi", "finished" }, MasterAudio.played);
		Assert.True (GameObject.Find ("A").GetComponentInChildren<ConnectorsManager> ().inClosedPattern);
		// The win raises the bloom threshold from about 0.275 to 0.45 and the zoom from 1.2 to
		// 1.31, and input stays blocked until S is clicked.
		Assert.Equal (0.45f, Get<MarvelousBloom> ("Camera").threshold, 2);
		Assert.Equal (1.31f, Get<tk2dCamera> ("Camera").ZoomFactor, 2);
		Assert.True (Blocked);
		Play ("click S");
		Assert.Equal (2, Get<LevelLoader> ("LevelLoader").levelNumber);
		Assert.NotNull (GameObject.Find ("Lever"));
		Assert.Equal ((2, 2), (PlayerPrefs.GetInt ("max"), PlayerPrefs.GetInt ("current")));
	}

	[Fact]
	public void LevelOrderWrapsAndTheLastLevelSetsWin ()
	{
		Start (2, 2);
		LevelLoader loader = Get<LevelLoader> ("LevelLoader");
		// At level 2 with max 2, the next level wraps around to 1.
		loader.LoadNextLevel ();
		Host.Settle ();
		Assert.Equal (1, loader.levelNumber);
		Assert.NotNull (GameObject.Find ("Rot"));
		loader.LoadPreviousLevel ();
		// Going back from level 1 wraps around to 82.
		Assert.Equal (82, PlayerPrefs.GetInt ("current"));
		loader.levelNumber = 81;
		loader.LoadNextLevel ();
		// From level 81, going to the next level saves win as 1.
		Assert.Equal (1, PlayerPrefs.GetInt ("win"));
	}

	[Fact]
	public void ButtonsShowOnlyReachableLevelsAndLoadThem ()
	{
		Start ();
		Assert.Null (GameObject.Find ("Previous"));
		Assert.Null (GameObject.Find ("Next"));
		// The prefs are not cleared here, so Start(2) gives max 2 and current 1, and only Next
		// should appear.
		Start (2);
		Assert.Null (GameObject.Find ("Previous"));
		Play ("click Next");
		Assert.Equal (2, Get<LevelLoader> ("LevelLoader").levelNumber);
		Assert.NotNull (GameObject.Find ("Previous"));
		Assert.Null (GameObject.Find ("Next"));
	}

	[Fact]
	public void EscapeQuits ()
	{
		Start ();
		Play ("key Escape");
		Assert.True (Application.quit);
	}

	[Fact]
	public void CameraOverlayFillsTheView ()
	{
		Start ();
		Camera camera = Get<Camera> ("Camera");
		Screen.width = 1600;
		Screen.height = 900;
		camera.orthographicSize = 5;
		Engine.Frame ();
		Transform quad = GameObject.Find ("Quad").transform;
		// An orthographic size of 5 gives a view height of 10, and the width is 10 × 1600 / 900 =
		// 17.78.
		Assert.Equal (17.78f, quad.localScale.x, 2);
		Assert.Equal (10f, quad.localScale.y, 2);
		camera.orthographic = false;
		camera.fieldOfView = 60;
		Engine.Frame ();
		// 11.55 is 2 × tan 30° × 10, the height a 60-degree view covers at ten units.
		Assert.Equal (11.55f, quad.localScale.y, 2);
		// A quad nearer than the near clip plane is pushed away from the camera along its line of sight.
		camera.nearClipPlane = 10;
		quad.localPosition = new Vector3 (5, 0, 5);
		Engine.Frame ();
		// x and z grow by the same factor, so the quad stays on its line of sight from the camera.
		Assert.Equal ((12.78f, 0f, 12.78f), (MathF.Round (quad.localPosition.x, 2), quad.localPosition.y, MathF.Round (quad.localPosition.z, 2)));
	}

	class Probe : BloomProNS.Singleton<Probe>
	{
		/// <summary>
		/// Counts how many times the constructor runs.
		/// </summary>
		public static int made;
		public Probe () { made++; }
	}

	[Fact]
	public void SingletonIsMadeOnFirstUseOnly ()
	{
		// No test reads Instance before this one, so the count is still 0; two reads return the
		// same object, which is built once.
		Assert.Equal (0, Probe.made);
		Assert.Same (Probe.Instance, Probe.Instance);
		Assert.Equal (1, Probe.made);
	}
}
