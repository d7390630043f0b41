// Replacement of the A* Pathfinding asset's members that the scripts call (AstarPath.active, GetNearest(..).node.walkable,
// UpdateGraphs(Bounds), GraphUpdateScene.Apply() and the project's own ApplyAir(int), Seeker.StartPath): a 100 x 100
// grid of one-unit cells over the map, a cell walkable unless a collider of the blocking layers stands on it,
// re-scanned inside the bounds given, and a real A* search over it.
using System;
using System.Collections.Generic;
using System.Linq;
using Pathfinding;
using UnityEngine;

namespace Pathfinding
{
	public class GraphNode
	{
		public int x, z;
		public bool walkable;
		public Vector3 position => new Vector3(x + 0.5f, 0, z + 0.5f);
	}

	public struct NNInfo
	{
		public GraphNode node;
	}

	public class Path
	{
		public bool error;
		public List<Vector3> vectorPath = new List<Vector3>();
	}

	public delegate void OnPathDelegate(Path p);
}

public class AstarPath : MonoBehaviour
{
	public static AstarPath active;
	public const int Size = 100;
	/// <summary>The layers whose colliders block a cell (Inspector value).</summary>
	public LayerMask collisionMask = ~(1 << 8);
	GraphNode[,] nodes;

	void Awake()
	{
		active = this;
		Scan();
	}

	GraphNode[,] Nodes
	{
		get
		{
			if (nodes != null) return nodes;
			nodes = new GraphNode[Size, Size];
			for (int x = 0; x < Size; x++) for (int z = 0; z < Size; z++) nodes[x, z] = new GraphNode { x = x, z = z, walkable = true };
			return nodes;
		}
	}

	public void Scan() => UpdateGraphs(new Bounds(new Vector3(Size / 2f, 0, Size / 2f), new Vector3(Size, 1000, Size)));

	/// <summary>Re-scans the cells that the bounds touch: walkable unless a blocking collider stands on the cell.</summary>
	public void UpdateGraphs(Bounds b)
	{
		int x0 = Math.Max(0, (int)Math.Floor(b.min.x)), x1 = Math.Min(Size - 1, (int)Math.Floor(b.max.x));
		int z0 = Math.Max(0, (int)Math.Floor(b.min.z)), z1 = Math.Min(Size - 1, (int)Math.Floor(b.max.z));
		for (int x = x0; x <= x1; x++) for (int z = z0; z <= z1; z++) Nodes[x, z].walkable = true;
		foreach (Collider c in Physics.OverlapBox(b.center, b.extents, Quaternion.identity, collisionMask))
		{
			if (c.isTrigger) continue;
			Bounds cb = c.bounds;
			if (cb.max.y < 0.1f || cb.min.y > 2) continue;
			for (int x = Math.Max(x0, (int)Math.Floor(cb.min.x + 0.1f)); x <= Math.Min(x1, (int)Math.Floor(cb.max.x - 0.1f)); x++)
				for (int z = Math.Max(z0, (int)Math.Floor(cb.min.z + 0.1f)); z <= Math.Min(z1, (int)Math.Floor(cb.max.z - 0.1f)); z++)
					Nodes[x, z].walkable = false;
		}
	}

	internal GraphNode Node(Vector3 p) => Nodes[Mathf.Clamp((int)Math.Floor(p.x), 0, Size - 1), Mathf.Clamp((int)Math.Floor(p.z), 0, Size - 1)];

	public NNInfo GetNearest(Vector3 p) => new NNInfo { node = Node(p) };

	internal void SetWalkable(Bounds b, bool walkable)
	{
		for (int x = Math.Max(0, (int)Math.Floor(b.min.x)); x <= Math.Min(Size - 1, (int)Math.Floor(b.max.x)); x++)
			for (int z = Math.Max(0, (int)Math.Floor(b.min.z)); z <= Math.Min(Size - 1, (int)Math.Floor(b.max.z)); z++)
				Nodes[x, z].walkable = walkable;
	}

	/// <summary>The nearest walkable node to a point, within a few cells.</summary>
	GraphNode NearestWalkable(Vector3 p)
	{
		GraphNode n = Node(p);
		if (n.walkable) return n;
		for (int r = 1; r <= 10; r++)
		{
			GraphNode best = null; float bestD = float.MaxValue;
			for (int x = n.x - r; x <= n.x + r; x++)
				for (int z = n.z - r; z <= n.z + r; z++)
				{
					if (x < 0 || z < 0 || x >= Size || z >= Size || Math.Max(Math.Abs(x - n.x), Math.Abs(z - n.z)) != r || !Nodes[x, z].walkable) continue;
					float d = (Nodes[x, z].position - new Vector3(p.x, 0, p.z)).sqrMagnitude;
					if (d < bestD) { bestD = d; best = Nodes[x, z]; }
				}
			if (best != null) return best;
		}
		return null;
	}

	/// <summary>A* over the grid, 8 neighbours, no corner cutting; the goal moves to the nearest walkable cell, and the path
	/// ends at that cell's point nearest the target (as the asset's Seeker ends it).</summary>
	internal Path FindPath(Vector3 start, Vector3 end)
	{
		var path = new Path();
		GraphNode from = Node(start), to = NearestWalkable(end);
		if (to == null) { path.error = true; return path; }
		var cost = new Dictionary<GraphNode, float> { [from] = 0 };
		var came = new Dictionary<GraphNode, GraphNode>();
		var open = new PriorityQueue<GraphNode, float>();
		open.Enqueue(from, Heuristic(from, to));
		var closed = new HashSet<GraphNode>();
		while (open.Count > 0)
		{
			GraphNode n = open.Dequeue();
			if (n == to) break;
			if (!closed.Add(n)) continue;
			for (int dx = -1; dx <= 1; dx++)
				for (int dz = -1; dz <= 1; dz++)
				{
					int x = n.x + dx, z = n.z + dz;
					if (dx == 0 && dz == 0 || x < 0 || z < 0 || x >= Size || z >= Size) continue;
					GraphNode m = Nodes[x, z];
					if (!m.walkable || dx != 0 && dz != 0 && (!Nodes[n.x + dx, n.z].walkable || !Nodes[n.x, n.z + dz].walkable)) continue;
					float c = cost[n] + (dx != 0 && dz != 0 ? 1.41421f : 1);
					if (cost.TryGetValue(m, out float old) && old <= c) continue;
					cost[m] = c; came[m] = n;
					open.Enqueue(m, c + Heuristic(m, to));
				}
		}
		if (to != from && !came.ContainsKey(to)) { path.error = true; return path; }
		var cells = new List<GraphNode>();
		for (GraphNode n = to; n != from; n = came[n]) cells.Add(n);
		cells.Reverse();
		path.vectorPath.Add(start);
		foreach (GraphNode n in cells) path.vectorPath.Add(new Vector3(n.position.x, start.y, n.position.z));
		// it ends at the point of the last cell nearest the target (the target itself when that cell is walkable)
		Vector3 last = Node(end) == to ? new Vector3(end.x, start.y, end.z)
			: new Vector3(Mathf.Clamp(end.x, to.x + 0.01f, to.x + 0.99f), start.y, Mathf.Clamp(end.z, to.z + 0.01f, to.z + 0.99f));
		if (cells.Count == 0) path.vectorPath.Add(last); else path.vectorPath[path.vectorPath.Count - 1] = last;
		return path;
	}

	static float Heuristic(GraphNode a, GraphNode b)
	{
		int dx = Math.Abs(a.x - b.x), dz = Math.Abs(a.z - b.z);
		return Math.Max(dx, dz) + 0.41421f * Math.Min(dx, dz);
	}
}

/// <summary>Asks the active graph for a path.</summary>
public class Seeker : MonoBehaviour
{
	public Path StartPath(Vector3 start, Vector3 end, OnPathDelegate callback)
	{
		Path p = AstarPath.active.FindPath(start, end);
		callback?.Invoke(p);
		return p;
	}
}

/// <summary>Applies its object's area to the graph: Apply re-scans it (the whole grid where the object has no collider);
/// ApplyAir(1) opens the area for walking (an airlock's passage), ApplyAir(0) gives it back to the scan.</summary>
public class GraphUpdateScene : MonoBehaviour
{
	Bounds? Area => GetComponent<Collider>() is Collider c && c ? c.bounds : (Bounds?)null;

	public void Apply()
	{
		if (Area is Bounds b) AstarPath.active.UpdateGraphs(b); else AstarPath.active.Scan();
	}

	public void ApplyAir(int open)
	{
		if (!(Area is Bounds b)) return;
		if (open == 1) AstarPath.active.SetWalkable(b, true); else AstarPath.active.UpdateGraphs(b);
	}
}
