/*
 * Keeps level progress in PlayerPrefs and loads levels as scenes named by their number, added to
 * the running scene. Each load destroys the old "Level" object, loads the next scene, finds its
 * "Level" root, then calls SolutionManager.Prepare before GameManager.PrepareLevel.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class LevelLoader : MonoBehaviour {
	public int levelNumber = 55;
	GameObject loadedLevel;
	GameManager gameManager;
	SolutionManager solutionManager;
	// Use this for initialization
	void Awake () {

		DOTween.Init ();
		gameManager = GameObject.Find("GameManager").GetComponent <GameManager>();
		solutionManager = GameObject.Find("SolutionManager").GetComponent <SolutionManager>();
		if(!PlayerPrefs.HasKey("max"))
		{
			PlayerPrefs.SetInt("max", 1);
		}
		if(!PlayerPrefs.HasKey("current"))
		{
			PlayerPrefs.SetInt("current", 1);
		}
		if(!PlayerPrefs.HasKey("win"))
		{
			PlayerPrefs.SetInt("win", 0);
		}
		levelNumber = PlayerPrefs.GetInt("current");
		Load();
	}

	void Start()
	{
	}

	void UpdateLevel()
	{
	
		if(levelNumber == 81)
		{
			PlayerPrefs.SetInt("win", 1);
		}

		// "max" becomes the level after this one, and only ever grows.
		if(levelNumber + 1 > PlayerPrefs.GetInt("max"))
		{
			PlayerPrefs.SetInt("max", levelNumber + 1);
		}
	}

	public void Load()           //loads current level
	{
		StartCoroutine(WaitAndLoad());
	}
	
	public void LoadNextLevel()
	{
		UpdateLevel ();
		levelNumber ++;
		PlayerPrefs.SetInt("current", levelNumber);
		// When no scene carries the next number, play wraps back to level 1.
		if (!Application.CanStreamedLevelBeLoaded (levelNumber.ToString ())) {
						
			levelNumber = 1;
			PlayerPrefs.SetInt("current", levelNumber);
			StartCoroutine(WaitAndLoad());

				} else {
			StartCoroutine(WaitAndLoad());
		}
	}
	
	public void LoadPreviousLevel()
	{
		levelNumber --;
		PlayerPrefs.SetInt("current", levelNumber);
		if (!Application.CanStreamedLevelBeLoaded (levelNumber.ToString ())) {
						levelNumber = 82;
			PlayerPrefs.SetInt("current", levelNumber);
						StartCoroutine(WaitAndLoad());
				} else {
						StartCoroutine(WaitAndLoad());
				}
	}

	IEnumerator WaitAndLoad()
	{
		// Destroy takes effect at the end of the frame, so the old "Level" is gone before the new
		// one is looked up by name.
		Destroy(loadedLevel); 
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		Application.LoadLevelAdditive (levelNumber.ToString ());
		yield return new WaitForEndOfFrame();
		loadedLevel = GameObject.Find("Level");
		if (transform.parent)
		{
			loadedLevel.transform.SetParent (transform.parent);
		}
		solutionManager.Prepare();
		gameManager.PrepareLevel();
		gameManager.AdjustCam();
	}
}
