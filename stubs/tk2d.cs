// Stand-in for 2D Toolkit's sprite and camera: they hold the values set, as a renderer would read them.
using UnityEngine;

public class tk2dSprite : Component
{
	public Color color = new Color (1, 1, 1, 1);
	public Vector3 scale = Vector3.one;
}

public class tk2dCamera : Component
{
	public float ZoomFactor = 1;
}
