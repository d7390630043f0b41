using UnityEngine;

// One rocket on the launch screen's pads ("launch1", "launch2", "launch3"): Launch makes it take off.
public class launch_rocket : MonoBehaviour
{
	public int pad; // the pad that launched, 0 while it stands
	public float speed;

	public void Launch(int padNumber)
	{
		pad = padNumber;
		speed = 0;
	}

	void Update()
	{
		if (pad == 0) return;
		speed += 6 * Time.deltaTime;
		Vector3 myPos = transform.position;
		myPos.y += speed * Time.deltaTime;
		transform.position = myPos;
	}
}
