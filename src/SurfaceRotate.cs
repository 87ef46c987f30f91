using UnityEngine;
using DG.Tweening;

/// <summary>
/// Turns a plane of tiles about its local Y axis by the mouse's horizontal travel, one degree a
/// pixel, and snaps it to a multiple of 90 degrees on release.
/// </summary>
public class SurfaceRotate : MonoBehaviour {

	private float startMouseX;
	private float startAngle;

	public void MouseDown()
	{
		startMouseX = Input.mousePosition.x;
		startAngle = transform.localEulerAngles.y;
	}

	public void MouseHeld()
	{
		Vector3 angles = transform.localEulerAngles;
		transform.localEulerAngles = new Vector3 (angles.x, startAngle + Input.mousePosition.x - startMouseX, angles.z);
	}

	/// <summary>
	/// The FinalCheck after the snap rechecks the board and unblocks input.
	/// </summary>
	public void Snap()
	{
		Vector3 angles = transform.localEulerAngles;
		GameManager gameManager = GameObject.Find ("GameManager").GetComponent<GameManager> ();
		transform.DOLocalRotate (new Vector3 (angles.x, Mathf.Round (angles.y / 90) * 90, angles.z), 0.2f).OnComplete (gameManager.FinalCheck);
	}
}
