using UnityEngine;

/// <summary>
/// Holds the drag state that GameManager reads and sets; nothing in the game drags tiles yet.
/// </summary>
public class AlignedDragManager : MonoBehaviour {

	public bool BlockInteraction;
	public bool IsBusy;
}
