using UnityEngine;

// The blueprint marker of a pending build (AstronautMove's autoTargetObj): it holds the unit number of the
// astronaut who placed it and the build task (placeObj code) it stands for.
public class autoTargetClick : MonoBehaviour
{
	public int uNumber;
	public int task;

	public void SetID(int id)
	{
		uNumber = id;
	}

	public void SetTask(int t)
	{
		task = t;
	}

	public int GetTask()
	{
		return task;
	}
}
