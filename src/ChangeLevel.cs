using UnityEngine;

/// <summary>
/// The previous-level or next-level button, shown only when its level can be reached.
/// </summary>
public class ChangeLevel : MonoBehaviour {

	public bool next;

	public void UpdateVisibility()
	{
		int current = PlayerPrefs.GetInt ("current");
		gameObject.SetActive (next ? current < PlayerPrefs.GetInt ("max") : current > 1);
	}

	void OnMouseDown()
	{
		LevelLoader levelLoader = GameObject.Find ("LevelLoader").GetComponent<LevelLoader> ();
		if (next)
		{
			levelLoader.LoadNextLevel ();
		}
		else
		{
			levelLoader.LoadPreviousLevel ();
		}
	}
}
