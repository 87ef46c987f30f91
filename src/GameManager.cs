/*
 * Runs play for the loaded level. Update raycasts each left click against the tiles and acts on
 * the tag of the object hit: it picks and swaps tiles, rotates them, remote-rotates them or starts
 * a plane drag. Each move blocks input through SetBlockUi, clears connector state with FirstCheck
 * and animates with DOTween sequences. Each move then ends in FinalCheck, which asks the
 * SolutionManager for the result, plays light sounds, and either unblocks input or starts the
 * finish flow. PrepareLevel must run after every level load, because it fetches the scene objects
 * that Update and the move methods use.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using DarkTonic.MasterAudio;


public class GameManager : MonoBehaviour {

	/// <summary>
	/// May be null until PrepareLevel fetches it from "Level", so SetBlockUi and IsBlocked check
	/// for null before using it.
	/// </summary>
	[SerializeField] protected AlignedDragManager _alignedDragManager;

	[SoundGroup] public string laserSound;

	/// <summary>
	/// Input starts blocked and stays so until the FinalCheck at the end of the first PrepareLevel
	/// unblocks it.
	/// </summary>
	void Awake()
	{
		// Wipes every PlayerPrefs key, including the "current", "max" and "win" progress keys that
		// LevelLoader keeps.
		if (deleteALLPREFABS) {
			PlayerPrefs.DeleteAll ();
		}
		SetBlockUi (true);
		Input.multiTouchEnabled = false;
		levelLoader = GameObject.Find("LevelLoader").GetComponent<LevelLoader>();
		effectsManager = GameObject.Find("Camera").GetComponent<EffectsMan>();
		if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.LinuxPlayer || Application.platform == RuntimePlatform.OSXPlayer)
		{
			vinieta.scale = new Vector3(55, 55, 55);
		}


	}
	
	/// <summary>
	/// LevelLoader calls this after each additive load, so every lookup is repeated for the new
	/// level's objects.
	/// </summary>
	public void PrepareLevel()
	{
		lightSound = 0;
		changelevel1.UpdateVisibility();
		changelevel2.UpdateVisibility();
		effectsManager.StartLevelAnimation ();
		RotatorTemp = GameObject.Find ("TilesToRotateTemp");
		cam = GameObject.FindGameObjectWithTag ("MainCamera").GetComponent <Camera>();
		camUi = cam.gameObject;
		// Only levels that contain a "Space" object set emptySpace, which OneSpaceChange needs.
		if (GameObject.Find ("Space") != null) {
			emptySpace = GameObject.Find ("Space").transform;
		}
		switchTiles = GameObject.FindGameObjectsWithTag ("SwitchTile");
		remoteRotateTiles = GameObject.FindGameObjectsWithTag("RemoteRotate");
		solutionManager = GameObject.Find ("SolutionManager").GetComponent <SolutionManager>();
		_alignedDragManager = GameObject.Find("Level").GetComponent<AlignedDragManager>();

		// As a bitmask 256 is 1 << 8, so the raycasts in Update only hit colliders on layer index
		// 8.
		layerMask = 256;
		
		DOTween.Init ();
		
		UpdateShadows ();
		// Makes the FinalCheck below silent, so opening a level plays no light sounds.
		blockSound = true;
		FinalCheck ();
	}

	public void AdjustCam()
	{
	}

	public delegate void WhateverType();

	/// <summary>
	/// Also passes the flag to the drag manager, so dragging is blocked together with clicks.
	/// </summary>
	public void SetBlockUi(bool b)
	{
		blockUi = b;
		if (_alignedDragManager != null)
		{
			_alignedDragManager.BlockInteraction = b;
		}
	}

	/// <summary>
	/// Update ignores new clicks while this is true, whether from the flag or from the drag manager
	/// being busy.
	/// </summary>
	public bool IsBlocked
	{
		get {
			if (_alignedDragManager != null)
			{
				return blockUi || _alignedDragManager.IsBusy;
			}

			return blockUi;
		}
	}

	void Update () {
		// Not gated by IsBlocked, which stays true after a win, so the first click once LoadNext
		// has set finishedTime runs the second finish animation.
		if (finishedTime)
		{
			if (Input.GetMouseButtonDown(0))
			{ 
				effectsManager.FinishedLevelAnimation2();
				finishedTime = false;
			}
		}

		bool unconnectTemp = false;
		if (Input.GetMouseButtonDown (0) && !IsBlocked)
		{
			hhh = false;
			ray = cam.ScreenPointToRay(Input.mousePosition);
			if (Physics.Raycast(ray, out hit, 5000, layerMask))
			{
				// Two-click selection. The first click stores tile1 and marks same-family tiles
				// available. The second click swaps only if that tile was marked available, and
				// the selection is cleared either way. Example: click A (family 2), then B (family
				// 2), and they swap; click A, then C (family 3), and "deselect" plays.
				if (hit.transform.tag == "SwitchTile")
				{
					if (tile1 == null && tile2 == null)
					{
						MasterAudio.PlaySound ("click");
						unconnectTemp = hit.transform.Find ("ConnectorsManager").transform.GetComponent<ConnectorsManager> ().IsSeparated ();
						AvailableOn (hit.transform);
						tile1 = hit.transform.gameObject;
					}
					else if (tile1 != null && tile2 == null)
					{
						tile2 = hit.transform.gameObject;
						if (tile2.GetComponent <TileLook>().IsAvailableForSwitch())
						{
							Switch (tile1, tile2);
							MasterAudio.PlaySound ("click");
						}
						else
							MasterAudio.PlaySound ("deselect");
						AvailableOff ();
						tile1 = null;
						tile2 = null;
					}
				}
				else if (hit.transform.tag == "RotationTile")
				{
					AvailableOff ();
					tile1 = null;
					tile2 = null;
					Rotate (hit.transform.gameObject);
				} 
				else if (hit.transform.tag == "Draggable")
				{
					AvailableOff ();
					MasterAudio.PlaySound ("click");
					tile1 = null;
					tile2 = null;
				}
				else if (hit.transform.tag == "RotationPlane")
				{
						SetBlockUi (true);
						rotatingPlane = true;
						rotatingPlaneLever = hit.transform;
						rotatingPlaneLever.GetComponent<LeverManager> ().SetCopyRotation (true);
						rotatingPlaneLever.GetComponent<LeverManager> ().LightUp (true);
						rotatingPlaneObjects = hit.transform.parent.Find ("TilesToRotate").transform;
						rotatingPlaneObjects.GetComponent<SurfaceRotate> ().MouseDown ();
						AvailableOff ();
						tile1 = null;
						tile2 = null;
						rotatingPlaneObjects.Find ("EdgeCheckers").GetComponent<CheckersManager> ().SetEdges ();
						FirstCheckforAllChildren (rotatingPlaneObjects);
						if (RotatorTemp != null) {
							FirstCheck (RotatorTemp.transform.GetChild (0).gameObject);
						}
						solutionManager.UnHiglightUnconnected ();
						solutionManager.ResetEdges ();


				}
				else if (hit.transform.tag == "StaticTile")
				{
					AvailableOff ();
					tile1 = null;
					tile2 = null;
				}
				else if (hit.transform.tag == "RemoteRotate")
				{
					if (tile1 != null && tile2 == null)
					{
						tile2 = hit.transform.gameObject;
						if (tile2.GetComponent <TileLook>().IsAvailableForSwitch())
						{
							RemoteRotate (tile1, tile2);
						}
						AvailableOff ();
						tile1 = null;
						tile2 = null;
					}
				}
				else
				{
					MasterAudio.PlaySound ("deselect");
					AvailableOff ();
					tile1 = null;
					tile2 = null;
				}
			}
			else
			{
				MasterAudio.PlaySound ("deselect");
				AvailableOff ();
				tile1 = null;
				tile2 = null;
			}

		}
		// Checked apart from IsBlocked, since the drag itself set the block. Each held frame feeds
		// SurfaceRotate, and release snaps the plane and returns and dims the lever.
		if (rotatingPlane)
		{
			if (Input.GetMouseButton (0)) {
					rotatingPlaneObjects.GetComponent<SurfaceRotate> ().MouseHeld ();
			}
			else if (Input.GetMouseButtonUp (0))
				{
					rotatingPlaneObjects.GetComponent<SurfaceRotate> ().Snap ();
					rotatingPlaneLever.GetComponent<LeverManager> ().SetCopyRotation (false);
					rotatingPlaneLever.GetComponent<LeverManager> ().GoBackToStart ();
					rotatingPlaneLever.GetComponent<LeverManager> ().LightUp (false);
					rotatingPlane = false;
				}
		}
	}

	/// <summary>
	/// Swaps the tile's position with the emptySpace marker, copying the tile's position first so
	/// the marker can take it; emptySpace must be set.
	/// </summary>
	private void OneSpaceChange(GameObject t1)
	{
		SetBlockUi (true);
		Vector3 nextChange = new Vector3 (t1.transform.position.x, t1.transform.position.y, t1.transform.position.z);
		t1.transform.position = emptySpace.position;
		emptySpace.position = nextChange;
		FirstCheck (t1);
		solutionManager.UnHiglightUnconnected();
		FinalCheck ();
	}

	/// <summary>
	/// Clears the selection and all availability highlights from outside this class.
	/// </summary>
	public void TurnOffShit()
	{
		tile1 = null;
		tile2 = null;
		AvailableOff ();
	}


	
	/// <summary>
	/// Parents are swapped at once. Two parallel sequences of 0.05 + 0.25 + 0.05 s then move each
	/// tile: t1 goes 4 units and t2 goes 3 units along minus their forward, they cross at those
	/// depths, and they settle on each other's start. Only mySequence2 gets OnComplete, and both
	/// sequences last 0.35 s.
	/// </summary>
	private void Switch(GameObject t1, GameObject t2)
	{
		SetBlockUi (true);
		tempT1 = t1;
		tempT2 = t2;
		mySequence = DOTween.Sequence ();
		mySequence2 = DOTween.Sequence ();
		Transform t1Parent = t1.transform.parent;
		t1.transform.parent = t2.transform.parent;
		t2.transform.parent = t1Parent;

		// Assigning Transform.parent keeps world positions, so these are still each tile's own
		// starting point.
		switchHelper_startingPosition1 = t1.transform.position;
		switchHelper_startingPosition2 = t2.transform.position;
		switchHelper_Up = t2.transform.position - 3*t2.transform.forward;
		switchHelper_Down = t1.transform.position - 4*t1.transform.forward;

		// The tiles draw with sorting order -5 while moving; SoundAndFinalCheck restores 0.
		ChangeTsOrderFive ();
		mySequence.Append(t1.transform.DOMove(switchHelper_Down, 0.05f, false));
		mySequence2.Append(t2.transform.DOMove(switchHelper_Up, 0.05f, false));

		MasterAudio.PlaySound("szur");

		if (!tempT1.transform.Find ("ConnectorsManager").GetComponent<ConnectorsManager> ().IsSeparated ()) {
			FirstCheck (t1);
		}
		if (!tempT2.transform.Find ("ConnectorsManager").GetComponent<ConnectorsManager> ().IsSeparated ()) {
			FirstCheck (t2);
		}

		solutionManager.UnHiglightUnconnected ();

		// Still the start positions: t1 heads 4 units behind t2's start and t2 heads 3 units
		// behind t1's start.
		switchHelper_Up = t1.transform.position - 3*t2.transform.forward;
		switchHelper_Down = t2.transform.position - 4*t1.transform.forward;

		mySequence.Append(t1.transform.DOMove(switchHelper_Down, 0.25f, false));
		mySequence2.Append(t2.transform.DOMove(switchHelper_Up, 0.25f, false));

		mySequence.Append(t1.transform.DOMove(switchHelper_startingPosition2, 0.05f, false));
		mySequence2.Append(t2.transform.DOMove(switchHelper_startingPosition1, 0.05f, false)).OnComplete(SoundAndFinalCheck);
	}

	private void ChangeTsOrderFive()
	{
		ChangeTsOrder (-5);
	}

	private void ChangeTsOrderZero()
	{
		ChangeTsOrder (0);
	}

	/// <summary>
	/// Acts on tempT1 and tempT2, so it relies on Switch having set them.
	/// </summary>
	private void ChangeTsOrder(int orderNr)
	{
		tempT1.transform.Find ("BaseCube").GetComponent<MeshRenderer> ().sortingOrder = orderNr;
		tempT2.transform.Find ("BaseCube").GetComponent<MeshRenderer> ().sortingOrder = orderNr;
	}

	private void SoundAndFinalCheck()
	{
		ChangeTsOrder (0);
		FinalCheck();
	}
	
	/// <summary>
	/// t2 stays put. t1 moves 4 units back, then to a point 4 units behind t2's position. It turns
	/// -90 degrees about its local z and returns to its own start. _rotationSpeed is whatever the
	/// last Rotate left, or 0.15 before any Rotate.
	/// </summary>
	private void RemoteRotate(GameObject t1, GameObject t2)
	{
		SetBlockUi (true);
		mySequence = DOTween.Sequence ();
		mySequence2 = DOTween.Sequence ();

		switchHelper_startingPosition2 = t2.transform.position;
		switchHelper_startingPosition1 = t1.transform.position;
		switchHelper_Down = t1.transform.position - 4*t1.transform.forward;

		mySequence.Append(t1.transform.DOMove(switchHelper_Down, 0.05f, false));

		FirstCheck (t1);

		solutionManager.UnHiglightUnconnected ();

		switchHelper_Up = t1.transform.position - 3*t2.transform.forward;
		switchHelper_Down = t2.transform.position - 4*t1.transform.forward;

		mySequence.Append(t1.transform.DOMove(switchHelper_Down, 0.2f, false));
		mySequence.Append(t1.transform.DORotate (new Vector3(0, 0, -90), _rotationSpeed, RotateMode.LocalAxisAdd));
		mySequence.Append(t1.transform.DOMove(switchHelper_startingPosition1, 0.2f, false)).OnComplete(FinalCheck);
	}
	
	/// <summary>
	/// Settings follow the connector count. By default the tile turns 90 degrees in 0.08 s with a
	/// cube scale dip of 80 to 75 to 80, and "rot" plays. Size 3 slows to 0.15 s. Size 6 turns 60
	/// degrees with 113 and 106 and plays "bigRot". Size 7 uses 160 and 153. Sizes 3 and 7 play no
	/// sound here.
	/// </summary>
	private void Rotate(GameObject t1)
	{
		SetBlockUi (true);
		_rotationSpeed = 0.08f;
		rotationAngle = 90;
		scaleSize = 80;
		smallerScale = 75;

		if (t1.GetComponentInChildren<ConnectorsManager>().GetSize() == 3)
		{
			_rotationSpeed = 0.15f;
		}
		else if (t1.GetComponentInChildren<ConnectorsManager>().GetSize() == 6)
		{
			_rotationSpeed = 0.15f;
			rotationAngle = 60;
			scaleSize = 113;
			smallerScale = 106;
			MasterAudio.PlaySound ("bigRot");
		}
		else if (t1.GetComponentInChildren<ConnectorsManager>().GetSize() == 7)
		{
			_rotationSpeed = 0.15f;
			rotationAngle = 90;
			scaleSize = 160;
			smallerScale = 153;
		}
		else
		{
            MasterAudio.PlaySound("rot");
        }

		FirstCheck (t1);
		solutionManager.UnHiglightUnconnected();
		
		// A tile named "Octupus" instead moves 5 units back, turns and returns, with no scale dip.
		if(t1.name == "Octupus")
		{
			switchHelper_startingPosition3 = t1.transform.position;

			switchHelper_Up = t1.transform.position - 5*t1.transform.forward;
			mySequence3 = DOTween.Sequence();
			mySequence3.Append(t1.transform.DOMove(switchHelper_Up, 0.05f, false));
			mySequence3.Append(t1.transform.DORotate (new Vector3(0, 0, -rotationAngle), _rotationSpeed, RotateMode.LocalAxisAdd));
			mySequence3.Append(t1.transform.DOMove(switchHelper_startingPosition3, 0.05f, false)).OnComplete(FinalCheck);

		}
		else
		{

			mySequence3 = DOTween.Sequence();
			// Rotation and the first scale step start at 0; the scale returns over the second
			// half, so the sequence ends at _rotationSpeed and then calls FinalCheck.
			mySequence3.Insert(0, t1.transform.DORotate (new Vector3(0, 0, -rotationAngle), _rotationSpeed, RotateMode.LocalAxisAdd)).OnComplete(FinalCheck);
			mySequence3.Insert(0, t1.transform.Find("BaseCube").transform.DOScale(new Vector3(smallerScale, smallerScale, smallerScale), _rotationSpeed/2));
			mySequence3.Insert(_rotationSpeed/2, t1.transform.Find("BaseCube").transform.DOScale(new Vector3(scaleSize, scaleSize, scaleSize), _rotationSpeed/2));
		}
	}
	
	/// <summary>
	/// Every move ends here. blockSound silences exactly one check. The light counters are zeroed
	/// after each check, so every check plays only the counts gathered since the last one. A win
	/// keeps input blocked and starts LoadNext.
	/// </summary>
	public void FinalCheck()
	{
		solutionManager.Check ();
		if(blockSound == true)
		{
			blockSound = false;
		}
		else
		{
			LightSound ();
		}
		lightSound = 0;
		lightSound2 = 0;
		lightSound3 = 0;
		if (solutionManager.IsWin ())
		{
			SetBlockUi (true);
			StartCoroutine (LoadNext ());
			blockSound = true;
		}
		else
			SetBlockUi (false);

		effectsManager.CheckBloom();
	}

	/// <summary>
	/// The 0.5 s wait delays finishedTime, so the click that runs FinishedLevelAnimation2 can come
	/// no sooner.
	/// </summary>
	IEnumerator LoadNext()
	{
		MasterAudio.PlaySound("finished");
		effectsManager.FinishedLevelAnimation ();
		yield return new WaitForSeconds (0.5f);
		finishedTime = true;
	}

	void FirstCheckforAllChildren(Transform father)
	{
		for (int i = 0; i < father.childCount; i ++) {
			if(father.GetChild(i).gameObject.GetComponent<TileLook>())
			{
				FirstCheckForPlaneRotate (father.GetChild (i).gameObject);
			}
		}
	}

	public void AddLightSound()
	{
		lightSound++;
	}

	public void AddLightSound2()
	{
		lightSound2++;
	}

	public void AddLightSound3()
	{
		lightSound3++;
	}

	/// <summary>
	/// The expand and collapse sounds depend on their counts. A count of 1 plays the single sound
	/// and a count above 1 plays the "multi" sound, so a count of 3 plays "expand multi" only. Any
	/// positive lightSound plays "closedline1" once.
	/// </summary>
	public void LightSound()
	{
		if (lightSound > 0) {
			MasterAudio.PlaySound("closedline1");
		}
		if (lightSound2 == 1) {
			MasterAudio.PlaySound ("expand");
		}
		if (lightSound3 == 1) {
			MasterAudio.PlaySound ("collapse");
		}
		if (lightSound2 > 1) {
			MasterAudio.PlaySound ("expand multi");
		}
		if (lightSound3 > 1) {
			MasterAudio.PlaySound ("collapse multi");
		}
	}

	/// <summary>
	/// Stores the result in the shared cms field, which FirstCheckForPlaneRotate also overwrites.
	/// </summary>
	public void FirstCheck(GameObject t)
	{
		cms = t.GetComponentsInChildren<ConnectorsManager>();
		for (int i = 0; i < cms.Length; i++)
		{
			cms[i].ConnectionsCantBeClosed();
			cms[i].SetInClosedPattern(false);
		}
	}

	/// <summary>
	/// Reads cam, so it must run after PrepareLevel has set it. The shader and color go on the
	/// shared material, so they affect every renderer that uses it.
	/// </summary>
	public void UpdateShadows()
	{
		shadows.sharedMaterial.shader = Shader.Find("Kirnu/Marvelous/OneColor");
		Color32 back = cam.backgroundColor;
		// Each channel stops at 0: a background red of 20 minus 30 gives 0, not a wrapped 246.
		shadows.sharedMaterial.color = new Color32((byte)Mathf.Max(0, back.r - 30), (byte)Mathf.Max(0, back.g - 45),(byte) Mathf.Max(0, back.b - 14),255);
		// Example: a background of (100, 100, 100) gives a vignette of (68, 4, 48).
		vinieta.color = new Color32((byte)Mathf.Max(0, back.r - 32), (byte)Mathf.Max(0, back.g - 96),(byte) Mathf.Max(0, back.b - 52),255);
	}

	private void FirstCheckForPlaneRotate(GameObject t)
	{
		cms = t.GetComponentsInChildren<ConnectorsManager>();
		for (int i = 0; i < cms.Length; i++)
		{
			cms[i].ConnectionsCantBeClosedForPlaneRotate();
			cms[i].SetInClosedPatternForPlaneRotate(false);
		}
	}

	/// <summary>
	/// The picked tile gets the picked highlight. Other switch tiles and remote-rotate tiles of the
	/// same family become available, using the arrays filled by PrepareLevel.
	/// </summary>
	private void AvailableOn(Transform pickedTile)
	{
		int family = pickedTile.GetComponent <TileLook>().GetFamily();
		for(int i = 0; i < switchTiles.Length; i++)
		{
			if(switchTiles[i].transform == pickedTile)
			{
				switchTiles[i].transform.GetComponent <TileLook>().HighlightPicked();
			}
			else if (switchTiles[i].transform.GetComponent<TileLook> ().GetFamily () == family)
			{
				switchTiles[i].transform.GetComponent<TileLook> ().HighlightAvailable ();
				switchTiles[i].transform.GetComponent<TileLook> ().SetAvailableForSwitch (true);
			}
		}

		for(int i = 0; i < remoteRotateTiles.Length; i++)
		{
			if(remoteRotateTiles[i].transform.GetComponent <TileLook>().GetFamily() == family)
			{
				remoteRotateTiles[i].transform.GetComponent <TileLook>().HighlightAvailable();
				remoteRotateTiles[i].transform.GetComponent <TileLook>().SetAvailableForSwitch(true);
			}
		}
	}
	/// <summary>
	/// Switch tiles that compare equal to null, such as destroyed ones, are skipped.
	/// </summary>
	private void AvailableOff()
	{
		for(int i = 0; i < switchTiles.Length; i++)
		{
			if(switchTiles[i] != null)
			{
				switchTiles[i].transform.GetComponent <TileLook>().HighlightOff();
				switchTiles[i].transform.GetComponent <TileLook>().SetAvailableForSwitch (false);
			}
		}

		for(int i = 0; i < remoteRotateTiles.Length; i ++)
		{
			remoteRotateTiles[i].transform.GetComponent <TileLook>().HighlightOff();
			remoteRotateTiles[i].transform.GetComponent <TileLook>().SetAvailableForSwitch (false);
		}
	}
	Camera cam;
	bool hhh;
	
	RaycastHit hit;
	RaycastHit[] hits;
	Ray ray;
	
	GameObject[] switchTiles;
	/// <summary>
	/// tile1 holds the first pick between clicks; tile2 is set only within the click that resolves
	/// the pair.
	/// </summary>
	GameObject tile1;
	GameObject tile2;
	GameObject[] remoteRotateTiles;
	SolutionManager solutionManager;
	
	bool blockUi;

	
	int layerMask;
	
	/// <summary>
	/// Overwritten by each Switch, RemoteRotate or Rotate, so they only hold values for the current
	/// animation.
	/// </summary>
	Vector3 switchHelper_startingPosition1;
	Vector3 switchHelper_startingPosition2;
	Vector3 switchHelper_startingPosition3;
	
	LevelLoader levelLoader;
	Vector3 switchHelper_Up;
	Vector3 switchHelper_Down;
	private Vector3 rotateHelper_startingPosition;
	private Vector3 rotateHelper_movedUp;
	
	ConnectorsManager[] cms;

	private bool rotatingPlane;
	private Transform rotatingPlaneObjects;
	private Transform rotatingPlaneLever;
	
	Sequence mySequence;
	Sequence mySequence2;
	Sequence mySequence3;
	
	/// <summary>
	/// Set by Rotate and reused by RemoteRotate.
	/// </summary>
	private float _rotationSpeed =0.15f;
	private bool blockSound = true;
	private float rotationAngle;
	private float scaleSize;
	private float smallerScale;
	private EffectsMan effectsManager;
	private bool finishedTime;
	private bool wasLightOn;
	public tk2dSprite vinieta;
	private GameObject tempT1;
	private GameObject tempT2;
	private PlaySoundResult result;
	private PlaySoundResult light;
	/// <summary>
	/// Counters that AddLightSound, AddLightSound2 and AddLightSound3 raise and FinalCheck plays
	/// and zeroes.
	/// </summary>
	private int lightSound = 0;
	private Transform emptySpace;
	public GameObject RotatorTemp;
	private int lightSound2 = 0;
	private int lightSound3 = 0;
	public GameObject camUi;
	public Renderer shadows;
	public bool deleteALLPREFABS = false;
	public ChangeLevel changelevel1;
	public ChangeLevel changelevel2;
}
