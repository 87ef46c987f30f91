using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Also runs in the editor, so quads resize while editing.
/// </summary>
[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
public class CameraOverlay : MonoBehaviour
{
    private List<Transform> quads = null;                            // List of quads as content

	// Use this for initialization
	void Start ()
    {	
        // This includes this object's own transform and nested descendants; only direct children
        // are kept, since a nested one's scale would compound with its parent's.
        Transform[] trans = gameObject.GetComponentsInChildren<Transform>();
        if (trans.Length > 0)
        {
            foreach (var t in trans)
            {
                if (t.parent == transform)
                {
                    if (null == quads)
                    {
                        quads = new List<Transform>();
                    }

                    quads.Add(t);
                }
            }
        }

        // quads stays null when there are no child transforms, and Update then does nothing.
        if (null == quads || null == GetComponent<Camera>())
        {
            Debug.Log("This script must be attached to Camera. Camera must have at least one Quad Transform as a child");
        }
	}

    // Update is called once per frame
    void Update()
    {
        if (null != GetComponent<Camera>() && null != quads)
        {
            if (GetComponent<Camera>().orthographic == true)
            {
                float screenRatio = (float)Screen.width / (float)Screen.height;
                float targetHeight = GetComponent<Camera>().orthographicSize * 2.0f;
                // Fills the view exactly. For example, orthographicSize 5 on a 16:9 screen gives
                // 17.78 by 10.
                var scale = new Vector3(targetHeight * screenRatio, targetHeight, 0.0f);

                foreach (var q in quads)
                {
                    q.localScale = new Vector3(scale.x, scale.y, 1.0f);
                }
            }
            else // Perspective
            {
            
                foreach (var q in quads)
                {
                    float distance = Vector3.Distance(q.position, GetComponent<Camera>().transform.position);
                    q.LookAt(GetComponent<Camera>().transform);
                        // A quad nearer than the near clip plane would not be drawn. LookAt turns its
                        // forward to the camera, so it is moved back, in world space, by
                        // 1.1 × nearClipPlane and the distance is measured again.
                        if (distance < GetComponent<Camera>().nearClipPlane)
                    {
                        Vector3 movement = -1.1f * GetComponent<Camera>().nearClipPlane * q.forward;
                        q.Translate(movement, Space.World);
                        distance = Vector3.Distance(q.position, GetComponent<Camera>().transform.position);
                    }

                    // This is the frustum height at that distance. For example, a 60° field of
                    // view at distance 10 gives about 11.55.
                    float targetHeight = Mathf.Tan(GetComponent<Camera>().fieldOfView * Mathf.Deg2Rad * 0.5f) * distance * 2.0f;
                    float targetWidth = targetHeight * GetComponent<Camera>().aspect;
                    q.localScale = new Vector3(targetWidth, targetHeight, 1.0f);
                }
            }
        }
    }
}
