using UnityEngine;
using Xunit;

public class PushTests
{
	static GameObject Find(string name) => GameObject.Find(name);

	[Fact]
	public void BulldozingDozerPushesTheRockAndTheGraphFollowsIt()
	{
		using var g = Colony.Landed("Launch_Dozer0 1");
		g.ClickWorld(Colony.Astronaut().transform.position + Vector3.up * 0.5f).Do("frames 1").Click("\"Move\"").ClickWorld(new Vector3(62, 0, 40)).Do("seconds 4");
		g.ClickWorld(Colony.Lander().transform.position + Vector3.up).Do("frames 1").Click("Dozer (1)").Do("frames 2");
		GameObject dz = Find("dozerParent(Clone)");
		GameObject rk = Find("rock");
		g.ClickWorld(dz.transform.position + Vector3.up * 0.5f).Do("frames 1").Click("\"Move\"").ClickWorld(new Vector3(44, 0, 50)).Do("seconds 4");
		g.Click("\"Bulldoze\"").Do("frames 1").Click("\"Move\"").ClickWorld(new Vector3(40, 0, 58)).Do("seconds 5");
		Assert.True(rk.transform.position.z > 56, "rock at " + rk.transform.position);
		Assert.True(AstarPath.active.GetNearest(new Vector3(42.5f, 0, 54.5f)).node.walkable); // its old spot, re-scanned
		Assert.False(AstarPath.active.GetNearest(rk.transform.position).node.walkable); // and its new one
	}
}
