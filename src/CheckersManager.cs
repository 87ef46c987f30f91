using UnityEngine;

/// <summary>
/// Its children are points on a turning plane's border; the plane's connectors standing on them
/// are marked as edge connectors.
/// </summary>
public class CheckersManager : MonoBehaviour {

	public void SetEdges()
	{
		foreach (ConnectorsManager cm in transform.parent.gameObject.GetComponentsInChildren<ConnectorsManager> ())
		{
			for (int i = 0; i < cm.connectors.Length; i++)
			{
				for (int j = 0; j < transform.childCount; j++)
				{
					cm.edge[i] = cm.edge[i] || ConnectorsManager.SamePlace (cm.connectors[i], transform.GetChild (j));
				}
			}
		}
	}
}
