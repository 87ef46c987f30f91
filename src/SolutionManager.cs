/*
 * Prepare caches the ConnectorsManager of every tile under the active Level object, and Check
 * works only on that cache, so it does nothing before Prepare. Check marks a connector connected
 * and lit when another tile has a connector within one unit of it, and it asks GameManager for a
 * sound on each change. It then groups touching tiles and flags a group closed when all of its
 * connectors are connected.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Connects the level's connectors that stand at the same place, lights them, finds the closed
/// patterns and tells GameManager which sounds the changes make.
/// </summary>
public class SolutionManager : MonoBehaviour {

	private ConnectorsManager[] cms = new ConnectorsManager[0];
	private GameManager gameManager;

	void Awake()
	{
		gameManager = GameObject.Find ("GameManager").GetComponent<GameManager> ();
	}

	public void Prepare()
	{
		cms = GameObject.Find ("Level").GetComponentsInChildren<ConnectorsManager> ();
	}

	public void Check()
	{
		foreach (ConnectorsManager cm in cms)
		{
			for (int i = 0; i < cm.connectors.Length; i++)
			{
				// Partner skips the owner, so a tile's own connectors never connect it.
				bool now = Partner (cm, cm.connectors[i]);
				if (now && !cm.connected[i])
				{
					gameManager.AddLightSound2 ();
				}
				else if (!now && cm.connected[i])
				{
					gameManager.AddLightSound3 ();
				}
				cm.connected[i] = now;
				cm.lit[i] = now;
			}
		}
		CheckClosedPatterns ();
	}

	/// <summary>
	/// A group of tiles joined by connections is a closed pattern when all its connectors are
	/// connected.
	/// </summary>
	void CheckClosedPatterns()
	{
		HashSet<ConnectorsManager> seen = new HashSet<ConnectorsManager> ();
		foreach (ConnectorsManager cm in cms)
		{
			if (!seen.Add (cm))
			{
				continue;
			}
			List<ConnectorsManager> group = new List<ConnectorsManager> { cm };
			// The group grows while it is walked by index: if A touches B and B touches C, the
			// group is A, B, C even though A and C don't touch.
			for (int g = 0; g < group.Count; g++)
			{
				foreach (Transform connector in group[g].connectors)
				{
					foreach (ConnectorsManager other in cms)
					{
						if (!seen.Contains (other) && Touches (other, connector))
						{
							seen.Add (other);
							group.Add (other);
						}
					}
				}
			}
			bool closed = group.TrueForAll (c => c.IsClosed ());
			// A group that stays closed is silent. The sound plays only when a member was not yet
			// flagged.
			if (closed && group.Exists (c => !c.inClosedPattern))
			{
				gameManager.AddLightSound ();
			}
			group.ForEach (c => c.SetInClosedPattern (closed));
		}
	}

	bool Partner(ConnectorsManager owner, Transform connector)
	{
		return System.Array.Exists (cms, cm => cm != owner && Touches (cm, connector));
	}

	static bool Touches(ConnectorsManager cm, Transform connector)
	{
		return System.Array.Exists (cm.connectors, c => ConnectorsManager.SamePlace (c, connector));
	}

	public bool IsWin()
	{
		// TrueForAll on an empty cache gives true.
		return System.Array.TrueForAll (cms, c => c.IsClosed ());
	}

	public void UnHiglightUnconnected()
	{
		foreach (ConnectorsManager cm in cms)
		{
			for (int i = 0; i < cm.lit.Length; i++)
			{
				cm.lit[i] = cm.lit[i] && cm.connected[i];
			}
		}
	}

	public void ResetEdges()
	{
		foreach (ConnectorsManager cm in cms)
		{
			System.Array.Clear (cm.edge);
		}
	}
}
