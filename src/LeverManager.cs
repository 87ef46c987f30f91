/*
 * Makes a lever follow the sibling "TilesToRotate" during a plane drag. SetCopyRotation(true)
 * records the tiles' angles, and Update sets the lever's local y to how far the tiles have turned
 * since then. GoBackToStart tweens back over 0.35 s and then adopts the reached angle as the new
 * start.
 */
using UnityEngine;
using DG.Tweening;

public class LeverManager : MonoBehaviour {

	private Transform tilesToRotate;
	private tk2dSprite inside;
	private bool copyRotation = false;
	private Vector3 startingTilesToRotateAngle;
	private Vector3 startingAngle;
	private float time;

	void Awake()
	{
		tilesToRotate = transform.parent.Find ("TilesToRotate").transform;
		inside = transform.Find ("outside").transform.Find ("inside").GetComponent <tk2dSprite>();
		 startingAngle = transform.localEulerAngles;
	}

	void Update () {
		if(copyRotation)
		{
			transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, 
			                                         (tilesToRotate.localEulerAngles.y - startingTilesToRotateAngle.y),
			                                                                      transform.localEulerAngles.z);
		}
	}

	public void SetCopyRotation(bool cr)
	{
		// The baseline is taken on every call, so each drag measures from the angle the tiles had
		// when it began.
		startingTilesToRotateAngle = tilesToRotate.localEulerAngles;
		copyRotation = cr;
	}

	public void LightUp(bool lightOn)
	{
		if(lightOn)
		{
			inside.color = new Color32(255, 255, 255, 255);
		}
		else
		{
			inside.color = new Color32(255, 239, 107, 255);
		}
	}

	public void GoBackToStart()
	{
		time = 0.35f;
		transform.DOLocalRotate (startingAngle, time).OnComplete(NewStartingAngle);
	}

	void NewStartingAngle()
	{
		startingAngle = transform.localEulerAngles;
	}
}
