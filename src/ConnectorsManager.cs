using UnityEngine;

/// <summary>
/// Keeps the state of a tile's connectors, its children: whether each is connected, lit, or on the
/// edge of a turning plane, and whether the tile is part of a closed pattern.
/// </summary>
public class ConnectorsManager : MonoBehaviour {

	public int size = 4;
	public Transform[] connectors;
	public bool[] connected;
	public bool[] lit;
	public bool[] edge;
	public bool inClosedPattern;

	void Awake()
	{
		connectors = new Transform[transform.childCount];
		for (int i = 0; i < connectors.Length; i++)
		{
			connectors[i] = transform.GetChild (i);
		}
		connected = new bool[connectors.Length];
		lit = new bool[connectors.Length];
		edge = new bool[connectors.Length];
	}

	/// <summary>
	/// Two points less than one unit apart stand at the same place.
	/// </summary>
	public static bool SamePlace(Transform a, Transform b)
	{
		return Vector3.Distance (a.position, b.position) < 1f;
	}

	public int GetSize()
	{
		return size;
	}

	public bool IsSeparated()
	{
		return System.Array.IndexOf (connected, true) < 0;
	}

	/// <summary>
	/// True when every connector is connected.
	/// </summary>
	public bool IsClosed()
	{
		return System.Array.IndexOf (connected, false) < 0;
	}

	/// <summary>
	/// The tile is about to move: its own connectors count as unconnected, while its neighbours'
	/// keep their state so the next check sees what they lost.
	/// </summary>
	public void ConnectionsCantBeClosed()
	{
		System.Array.Clear (connected);
	}

	public void SetInClosedPattern(bool closed)
	{
		inClosedPattern = closed;
	}

	public void ConnectionsCantBeClosedForPlaneRotate()
	{
		for (int i = 0; i < connectors.Length; i++)
		{
			connected[i] = connected[i] && !edge[i];
		}
	}

	/// <summary>
	/// Only a tile with a connector on the plane's edge changes its closed state.
	/// </summary>
	public void SetInClosedPatternForPlaneRotate(bool closed)
	{
		if (System.Array.IndexOf (edge, true) >= 0)
		{
			inClosedPattern = closed;
		}
	}
}
