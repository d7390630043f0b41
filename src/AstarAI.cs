using UnityEngine;
using Pathfinding;

// A unit's path over the A* grid: NewPath asks the Seeker for a path to the target, GetNextPt gives the waypoint
// the unit walks to next. A failed path remembers the target's unit ID (GetError, GetErrorID).
public class AstarAI : MonoBehaviour
{
	public Path path;
	public float nextWaypointDistance = 0.3f;
	public int currentWaypoint;
	public int targetID, errorID;
	public bool error;

	public void NewPath(Vector3 target) { NewPath(target, 0, 0); }
	public void NewPath(Vector3 target, int typ) { NewPath(target, typ, 0); }

	// typ: the levelArr code at the target; id: the unit the path leads to.
	public void NewPath(Vector3 target, int typ, int id)
	{
		targetID = id;
		Seeker seeker = GetComponent<Seeker>();
		if (seeker == null) seeker = gameObject.AddComponent<Seeker>();
		seeker.StartPath(transform.position, target, OnPathComplete);
	}

	public void OnPathComplete(Path p)
	{
		error = p.error;
		if (error) { errorID = targetID; path = null; return; }
		path = p;
		currentWaypoint = 1;
	}

	// The waypoint to walk to, or zero when there is no path left.
	public Vector3 GetNextPt()
	{
		if (path == null) return Vector3.zero;
		Vector3 pos = transform.position;
		while (currentWaypoint < path.vectorPath.Count - 1 &&
			Vector2.Distance(new Vector2(pos.x, pos.z), new Vector2(path.vectorPath[currentWaypoint].x, path.vectorPath[currentWaypoint].z)) < nextWaypointDistance)
			currentWaypoint++;
		if (currentWaypoint >= path.vectorPath.Count) return Vector3.zero;
		return path.vectorPath[currentWaypoint];
	}

	// Where the path ends, or zero without a path.
	public Vector3 GetColCheck()
	{
		return path == null ? Vector3.zero : path.vectorPath[path.vectorPath.Count - 1];
	}

	public bool GetError(int id) { return error && errorID == id; }
	public int GetErrorID() { return errorID; }
}
