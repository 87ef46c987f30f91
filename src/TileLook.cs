using UnityEngine;

/// <summary>
/// Colours the tile's BaseCube when it is picked or available, and keeps its family and swap mark.
/// </summary>
public class TileLook : MonoBehaviour {

	public int family;
	public Color pickedColor = new Color (1f, 0.9f, 0.4f, 1f);
	public Color availableColor = new Color (0.6f, 0.9f, 1f, 1f);
	private Color normalColor;
	private Material baseCube;
	private bool availableForSwitch;

	void Awake()
	{
		baseCube = transform.Find ("BaseCube").GetComponent<MeshRenderer> ().sharedMaterial;
		normalColor = baseCube.color;
	}

	public int GetFamily()
	{
		return family;
	}

	public void HighlightPicked()
	{
		baseCube.color = pickedColor;
	}

	public void HighlightAvailable()
	{
		baseCube.color = availableColor;
	}

	public void HighlightOff()
	{
		baseCube.color = normalColor;
	}

	public void SetAvailableForSwitch(bool available)
	{
		availableForSwitch = available;
	}

	public bool IsAvailableForSwitch()
	{
		return availableForSwitch;
	}
}
