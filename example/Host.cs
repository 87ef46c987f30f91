/*
 * Stands in for the editor and the player's hand. Build resets the engine, registers LevelOne and
 * LevelTwo as the levels "1" and "2", and creates the managers, camera and level buttons. Run
 * turns a text command into Click, Drag, Key or Wait, and each of these sets the static Input
 * fields and steps Engine.Frame. Settle then runs frames until coroutines and tweens end. State
 * reports the level, saved progress, new sounds, effect values and each tile's place, turn and
 * flags.
 */
using System;
using System.Linq;
using UnityEngine;
using DarkTonic.MasterAudio;
using Kirnu;

/// <summary>
/// Does the engine's part: builds the main scene and the levels "1" and "2" as the editor would,
/// runs frames and turns commands into mouse and key input.
/// </summary>
public static class Host
{
	/// <summary>
	/// Engine.Reset comes first so a repeated Build starts from an empty scene. The Awake and Start
	/// of every component added here run only at the next Engine.Frame, so Settle has to follow.
	/// </summary>
	public static void Build ()
	{
		Engine.Reset ();
		// Reset leaves the sound record alone, so it is cleared here and the first State lists
		// only sounds from startup.
		MasterAudio.played.Clear ();
		Screen.width = 800;
		Screen.height = 600;
		Application.levels ["1"] = LevelOne;
		Application.levels ["2"] = LevelTwo;
		new GameObject ("LevelLoader").AddComponent<LevelLoader> ();
		new GameObject ("SolutionManager").AddComponent<SolutionManager> ();
		GameObject cam = Add ("Camera", null, 100, 50);
		cam.tag = "MainCamera";
		// The camera sits at z -1000 and looks along +Z toward the tiles at z 0.
		cam.transform.position += new Vector3 (0, 0, -1000);
		Camera camera = cam.AddComponent<Camera> ();
		camera.orthographic = true;
		// Half the screen height makes ScreenPointToRay scale by 300 * 2 / 600 = 1, so one pixel
		// is one world unit, which Press relies on.
		camera.orthographicSize = Screen.height / 2f;
		camera.backgroundColor = new Color32 (40, 110, 70, 255);
		cam.AddComponent<tk2dCamera> ();
		EffectsMan effects = cam.AddComponent<EffectsMan> ();
		effects.whiteFloor = new GameObject ("WhiteFloor").AddComponent<tk2dSprite> ();
		effects.whiteFloorHigher = new GameObject ("WhiteFloorHigher").AddComponent<tk2dSprite> ();
		cam.AddComponent<MarvelousBloom> ();
		cam.AddComponent<CameraOverlay> ();
		Add ("Quad", cam.transform, 100, 50).transform.localPosition = new Vector3 (0, 0, 10);
		cam.AddComponent<exit> ();
		GameManager game = new GameObject ("GameManager").AddComponent<GameManager> ();
		game.vinieta = new GameObject ("Vignette").AddComponent<tk2dSprite> ();
		game.shadows = new GameObject ("Shadows").AddComponent<MeshRenderer> ();
		// By Press's mapping, Previous at world (-250, 300) lands on screen at (-250 - 100 + 400,
		// 300 - 50 + 300) = (50, 550).
		game.changelevel1 = Button ("Previous", -250);
		game.changelevel2 = Button ("Next", 450);
		game.changelevel2.next = true;
	}

	static ChangeLevel Button (string name, float x)
	{
		GameObject button = Add (name, null, x, 300);
		button.layer = 5;
		button.AddComponent<BoxCollider> ().size = new Vector3 (80, 80, 80);
		return button.AddComponent<ChangeLevel> ();
	}

	/// <summary>
	/// The position is set before the parent because SetParent keeps the world position, so (x, y)
	/// stay world coordinates even under a moved or turned parent.
	/// </summary>
	static GameObject Add (string name, Transform parent, float x, float y)
	{
		GameObject g = new GameObject (name);
		g.transform.position = new Vector3 (x, y, 0);
		g.transform.parent = parent;
		return g;
	}

	/// <summary>
	/// A tile of 100 units on cell (x, y), with a connector on each side named in sides (R, U, L, D),
	/// turned by angle degrees.
	/// </summary>
	static GameObject Tile (Transform parent, string name, string tag, int family, float x, float y, float angle, string sides)
	{
		GameObject tile = Add (name, parent, x * 100, y * 100);
		tile.tag = tag;
		tile.layer = 8;
		tile.AddComponent<BoxCollider> ().size = new Vector3 (100, 100, 100);
		// TileLook's Awake finds this child by the name BaseCube and reads its material.
		Add ("BaseCube", tile.transform, x * 100, y * 100).AddComponent<MeshRenderer> ().transform.localScale = new Vector3 (80, 80, 80);
		// The connectors become children in this same call, before ConnectorsManager's Awake runs
		// at the next frame, so Awake collects all of them.
		GameObject connectors = Add ("ConnectorsManager", tile.transform, x * 100, y * 100);
		connectors.AddComponent<ConnectorsManager> ();
		foreach (char side in sides) {
			// R, U, L and D give 0, 90, 180 and 270 degrees, so U on cell (1, 0) sits at (100,
			// 50). A letter outside RULD gives index -1, the same place as D.
			float a = "RULD".IndexOf (side) * MathF.PI / 2;
			Add ("Connector", connectors.transform, x * 100 + 50 * MathF.Cos (a), y * 100 + 50 * MathF.Sin (a));
		}
		tile.AddComponent<TileLook> ().family = family;
		// The turn comes last and carries the placed connectors with it: at 90 degrees, R moves to
		// U and U moves to L.
		tile.transform.rotation = Quaternion.Euler (0, 0, angle);
		return tile;
	}

	static Transform Level ()
	{
		GameObject level = new GameObject ("Level");
		level.AddComponent<AlignedDragManager> ();
		return level.transform;
	}

	// A loop of six tiles: swap A and B, turn B with RR, rotate Rot.
	static void LevelOne ()
	{
		Transform level = Level ();
		Tile (level, "S", "StaticTile", 0, 0, 0, 0, "RU");
		Tile (level, "Rot", "RotationTile", 0, 1, 0, 90, "LR");
		Tile (level, "B", "SwitchTile", 1, 2, 0, 0, "RU");
		Tile (level, "A", "SwitchTile", 1, 0, 1, 90, "RU");
		Tile (level, "RR", "RemoteRotate", 1, 1, 1, 0, "LR");
		Tile (level, "C", "SwitchTile", 2, 2, 1, 180, "RU");
	}

	// A line across a one-tile plane: turn the plane with its lever, rotate End.
	static void LevelTwo ()
	{
		Transform level = Level ();
		Tile (level, "S", "StaticTile", 0, 0, 0, 0, "R");
		Tile (level, "End", "RotationTile", 0, 2, 0, 90, "L");
		// Turning the plane -90 degrees about X points its local Y axis along world -Z, so
		// SurfaceRotate's turn about local Y spins the tiles in the screen's plane.
		Transform plane = Add ("Plane", level, 100, 0).transform;
		plane.rotation = Quaternion.Euler (-90, 0, 0);
		GameObject tiles = Add ("TilesToRotate", plane, 100, 0);
		// Add gave this holder a compensating local rotation to keep its world one. Identity makes
		// it share the plane's rotation.
		tiles.transform.localRotation = Quaternion.identity;
		tiles.AddComponent<SurfaceRotate> ();
		Tile (tiles.transform, "P", "StaticTile", 0, 1, 0, 90, "LR");
		GameObject edges = Add ("EdgeCheckers", tiles.transform, 100, 0);
		edges.AddComponent<CheckersManager> ();
		// Edge points go at the midpoints of P's sides, (50, 0), (150, 0), (100, 50) and (100,
		// -50), where its connectors can stand.
		for (int i = 0; i < 4; i++)
			Add ("Edge", edges.transform, 100 + 50 * MathF.Cos (i * MathF.PI / 2), 50 * MathF.Sin (i * MathF.PI / 2));
		GameObject lever = Add ("Lever", plane, 100, -150);
		lever.transform.localRotation = Quaternion.identity;
		lever.tag = "RotationPlane";
		lever.layer = 8;
		lever.AddComponent<BoxCollider> ().size = new Vector3 (60, 60, 60);
		Add ("inside", Add ("outside", lever.transform, 100, -150).transform, 100, -150).AddComponent<tk2dSprite> ();
		lever.AddComponent<LeverManager> ();
	}

	static void Press (string name)
	{
		// Find skips inactive objects, so a button hidden by ChangeLevel.UpdateVisibility raises
		// this ArgumentException, which Program reports and skips.
		GameObject target = GameObject.Find (name) ?? throw new ArgumentException ("no object named " + name);
		// This inverts ScreenPointToRay for the unturned camera: screen = world - camera + screen
		// centre.
		Input.mousePosition = target.transform.position - GameObject.Find ("Camera").transform.position + new Vector3 (Screen.width / 2f, Screen.height / 2f, 0);
		// Frame clears mouseDown after one frame, while mouseHeld stays until Release. OnMouseDown
		// goes in this frame to the object the ray hits.
		Input.mouseDown = Input.mouseHeld = true;
		Engine.Frame ();
	}

	static void Release ()
	{
		Input.mouseHeld = false;
		Input.mouseUp = true;
		Engine.Frame ();
	}

	public static void Click (string name)
	{
		Press (name);
		Release ();
	}

	public static void Drag (string name, float dx)
	{
		Press (name);
		// Each of the ten frames moves dx / 10, so a drag of 90 moves 9 pixels a frame.
		for (int i = 0; i < 10; i++) {
			Input.mousePosition += new Vector3 (dx / 10, 0, 0);
			Engine.Frame ();
		}
		Release ();
	}

	public static void Key (KeyCode key)
	{
		// Frame clears keyUp when it ends, so scripts see the key in this one frame only.
		Input.keyUp = key;
		Engine.Frame ();
	}

	public static void Wait (float seconds)
	{
		for (float t = 0; t < seconds; t += 1 / 60f)
			Engine.Frame ();
	}

	/// <summary>
	/// Runs frames until no coroutine waits and no tween plays, for at most ten seconds.
	/// </summary>
	public static void Settle ()
	{
		// One frame always runs first, so objects made by the command awaken and start their
		// coroutines or tweens before Busy is checked.
		Engine.Frame ();
		for (int i = 0; i < 600 && Engine.Busy; i++)
			Engine.Frame ();
	}

	public static void Run (string command)
	{
		// Extra spaces are dropped. A bad number throws FormatException and an unknown key name
		// throws ArgumentException; Program catches both.
		string[] words = command.Split (' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 2 && words [0] == "click")
			Click (words [1]);
		else if (words.Length == 3 && words [0] == "drag")
			Drag (words [1], float.Parse (words [2]));
		else if (words.Length == 2 && words [0] == "key")
			Key (Enum.Parse<KeyCode> (words [1]));
		else if (words.Length == 2 && words [0] == "wait")
			Wait (float.Parse (words [1]));
		else
			throw new ArgumentException ("unknown command: " + command);
	}

	public static string State ()
	{
		// PlayerPrefs.GetInt reads 0 for a key never set.
		string state = $"level {GameObject.Find ("LevelLoader").GetComponent<LevelLoader> ().levelNumber}: max {PlayerPrefs.GetInt ("max")}, current {PlayerPrefs.GetInt ("current")}, win {PlayerPrefs.GetInt ("win")}"
			+ $"; sounds: {string.Join (", ", MasterAudio.played)}; bloom {GameObject.Find ("Camera").GetComponent<MarvelousBloom> ().threshold:0.00}, zoom {GameObject.Find ("Camera").GetComponent<tk2dCamera> ().ZoomFactor:0.00}";
		MasterAudio.played.Clear ();
		// With no active Level object the tile list is empty, and only the summary line is
		// returned.
		foreach (ConnectorsManager cm in GameObject.Find ("Level")?.GetComponentsInChildren<ConnectorsManager> () ?? new ConnectorsManager[0]) {
			// ConnectorsManager sits on a child of the tile, so its parent is the tile.
			Transform tile = cm.transform.parent;
			// eulerAngles lies in [0, 360), but rounding can reach 360, so 359.7 rounds to 360 and
			// then reports 0.
			state += $"\n  {tile.gameObject.name} at ({tile.position.x:0}, {tile.position.y:0}) turned {MathF.Round (tile.rotation.eulerAngles.z) % 360}"
				+ (cm.lit.Contains (true) ? ", lit" : "") + (cm.inClosedPattern ? ", closed" : "");
		}
		return state;
	}
}
