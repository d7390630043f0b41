// The "Mars" scene's prefabs: the vehicles that the lander unloads, the construction sites, the buildings they turn
// into, the markers, and the templates that scripts find by name. A building's body collider covers its footprint
// (2 sx x 2 sz cells, as mouseGrid measures it); buildings that take air have a "colonistTarget" trigger, and walls
// ("HallCap" triggers, which stop the air blocks) on every side but the entrance, local +x (where mouseGrid wants the
// hall at rotation 0); halls have doors there too, shut until the player opens them. The caps lie on layer 2 (no
// raycast, no click), which the units do not touch.
using System;
using UnityEngine;

namespace Player
{
	public static partial class Scenes
	{
		static GameObject selectorBox, air;

		// A vehicle: genericUnit, path and Seeker on the root, the script and its collider on a child (or on the root).
		static GameObject Vehicle(string name, int type, string tag, Type script, bool onRoot)
		{
			GameObject root = Prefab(name, typeof(AstarAI), typeof(Seeker));
			root.layer = UnitLayer;
			root.tag = tag;
			Unit(root, type);
			GameObject body = onRoot ? root : Child(root, "body", Vector3.zero);
			Box(body, new Vector3(0, 0.55f, 0), new Vector3(1, 1, 1.4f));
			body.AddComponent<Animation>();
			body.AddComponent(script);
			Component c = body.GetComponent(script);
			c.GetType().GetField("sBox")?.SetValue(c, selectorBox);
			c.GetType().GetField("selectbox")?.SetValue(c, selectorBox);
			return root;
		}

		static void MarsVehicles(GUIHandlerMars hud, GameObject gndClick)
		{
			hud.rover = Vehicle("roverParent", 2, "rover", typeof(ClickToMove), false);
			hud.miner = Vehicle("minerParent", 23, "miner", typeof(miner), false);
			hud.forklift = Vehicle("forklift", 36, "forklift", typeof(forklift), true);
			hud.dozer = Vehicle("dozerParent", 27, "dozer", typeof(dozer), false);
			dozer d = hud.dozer.GetComponentInChildren<dozer>();
			d.gameObject.AddComponent<CharacterController>();
			d.gndClick = gndClick;
			d.groundLayer = (1 << GroundLayer) | 1;
			hud.methaneExtractor = Prefab("methaneExtractor");
			hud.methaneExtractor.tag = "MethaneExtractor";
			Unit(hud.methaneExtractor, 11);
			GameObject meth = Child(hud.methaneExtractor, "extractor", Vector3.zero, typeof(Animation), typeof(bld_meth));
			Box(meth, new Vector3(0, 0.5f, 0), new Vector3(1.6f, 1, 1.6f));
			meth.GetComponent<bld_meth>().selectbox = selectorBox;
		}

		// A building (a live object; Host.Prefab keeps it out of the scene): genericUnit on the root, the body collider
		// on the part that selects it, a trigger for air.
		static GameObject Building(string name, int type, int sx, int sz, string title, bool partOnChild, bool takesAir, params Type[] scripts)
		{
			GameObject root = Make(name, default, scripts);
			Unit(root, type);
			GameObject part = partOnChild ? Child(root, "part", Vector3.zero) : root;
			Box(part, new Vector3(0, 1, 0), new Vector3(2 * sx - 0.1f, 2, 2 * sz - 0.1f));
			bld_habitat2 sel = part.AddComponent<bld_habitat2>();
			sel.selectbox = selectorBox; sel.title = title; sel.selX = 0.2f * sx; sel.selZ = 0.2f * sz;
			if (takesAir)
			{
				GameObject inside = partOnChild ? part : root;
				Box(Child(inside, "colonistTarget", new Vector3(0, 1, 0)), Vector3.zero, new Vector3(1.5f, 1, 1.5f), true);
				Cap(inside, new Vector3(0.3f - sx, 1, 0), new Vector3(0.2f, 1, 2 * sz - 0.2f));
				Cap(inside, new Vector3(0, 1, sz - 0.3f), new Vector3(2 * sx - 0.2f, 1, 0.2f));
				Cap(inside, new Vector3(0, 1, 0.3f - sz), new Vector3(2 * sx - 0.2f, 1, 0.2f));
			}
			return root;
		}

		static ParticleSystem Particles(GameObject parent, string name) => Child(parent, name, Vector3.up, typeof(ParticleSystem)).GetComponent<ParticleSystem>();

		// A wall or a shut door that the air blocks stop at.
		static GameObject Cap(GameObject parent, Vector3 local, Vector3 size)
		{
			GameObject cap = Child(parent, "HallCap", local);
			cap.tag = "HallCap";
			cap.layer = 2;
			Box(cap, Vector3.zero, size, true);
			return cap;
		}

		// A hall runs along its local z: its doors are its two ends, a junction's its four sides.
		static GameObject Hall(string name, int type)
		{
			GameObject hall = Building(name, type, 1, 1, "HALL", false, false, typeof(bld_hall));
			Box(Child(hall, "colonistTarget", new Vector3(0, 1, 0)), Vector3.zero, new Vector3(1.5f, 1, 1.5f), true);
			bld_hall h = hall.GetComponent<bld_hall>();
			h.air = air;
			h.doors[0] = Cap(hall, new Vector3(0, 1, 0.9f), new Vector3(1.8f, 1, 0.2f));
			h.doors[2] = Cap(hall, new Vector3(0, 1, -0.9f), new Vector3(1.8f, 1, 0.2f));
			if (type == 16)
			{
				h.doors[1] = Cap(hall, new Vector3(0.9f, 1, 0), new Vector3(0.2f, 1, 1.8f));
				h.doors[3] = Cap(hall, new Vector3(-0.9f, 1, 0), new Vector3(0.2f, 1, 1.8f));
			}
			return Host.Prefab(hall);
		}

		// The construction sites and every building that a site or the astronaut makes.
		static void MarsBuildings(AstronautMove am, GameObject gndClick)
		{
			air = Prefab("air", typeof(oBlock));
			air.layer = 2; // the units and the mouse pass through the air
			Box(air, Vector3.zero, new Vector3(0.4f, 0.4f, 0.4f), true);
			air.GetComponent<oBlock>().gassy = Prefab("gassy", typeof(meltdown));

			var b = new GameObject[45];
			GameObject solar = Host.Prefab(Building("solarpanelfarm", 8, 1, 1, "SOLAR PANEL", false, false));
			GameObject panel = Child(solar, "panel", Vector3.zero, typeof(Animation), typeof(solarpanelfarmpanel));
			panel.tag = "solar";
			panel.GetComponent<solarpanelfarmpanel>().power = 6;
			panel.GetComponent<solarpanelfarmpanel>().dirt1 = Child(panel, "dirt", new Vector3(0, -10, 0));
			Blanks(panel.GetComponent<solarpanelfarmpanel>());
			b[8] = solar;
			b[13] = Host.Prefab(Building("habitat2", 13, 2, 2, "HABITAT", true, true));
			b[13].transform.Find("part").gameObject.AddComponent<bld_habitatHabitat>();
			b[14] = Host.Prefab(Building("greenhouse_small", 14, 2, 1, "GREENHOUSE", false, true, typeof(bld_greenhouse1)));
			Child(b[14], "door", new Vector3(-2, 0, 0));
			b[17] = Host.Prefab(Building("launchpad", 17, 4, 4, "LAUNCHPAD", false, false, typeof(bld_launchpad)));
			bld_launchpad pad = b[17].GetComponent<bld_launchpad>();
			// the pad's rocket is the launchpad that the HUD finds by name: a lander of type 17 that holds supplies
			pad.rocket = Child(b[17], "launchpad", Vector3.zero, typeof(AudioSource));
			pad.rocket.tag = "rocket";
			bld_lander padRocket = pad.rocket.AddComponent<bld_lander>();
			padRocket.uType = 17; padRocket.selectbox = selectorBox; padRocket.selX = 0.8f; padRocket.selZ = 0.8f;
			pad.rocketRocket = Child(pad.rocket, "rocketRocket", Vector3.zero, typeof(Animation));
			padRocket.Rocket = pad.rocketRocket;
			ParticleSystem[] flames = new ParticleSystem[10];
			for (int i = 0; i < 10; i++) flames[i] = Particles(pad.rocket, "pE" + (i + 1));
			padRocket.pE1 = flames[0]; padRocket.pE2 = flames[1]; padRocket.pE3 = flames[2]; padRocket.pE4 = flames[3]; padRocket.pE5 = flames[4];
			padRocket.pE6 = flames[5]; padRocket.pE7 = flames[6]; padRocket.pE8 = flames[7]; padRocket.pE9 = flames[8]; padRocket.pE10 = flames[9];
			pad.elevator = Child(b[17], "elevator", Vector3.zero, typeof(Animation));
			pad.Door = Child(b[17], "Door", Vector3.zero);
			b[17].AddComponent<AudioSource>();
			b[22] = Host.Prefab(Building("cryotank", 22, 2, 2, "WATER TANK", false, false, typeof(bld_cryotank)));
			b[25] = b[22];
			b[24] = Host.Prefab(Building("o2generator", 24, 1, 1, "O2 GENERATOR", false, false, typeof(Animation), typeof(bld_ogen)));
			b[24].tag = "ogen";
			bld_ogen ogen = Blanks(b[24].GetComponent<bld_ogen>());
			ogen.air = air;
			ogen.partOK = Particles(b[24], "partOK");
			ogen.partN1 = Particles(b[24], "partN1");
			ogen.partN2 = Particles(b[24], "partN2");
			b[29] = Host.Prefab(Building("printer", 29, 1, 1, "3D PRINTER", true, false));
			GameObject pr = b[29].transform.Find("part").gameObject;
			pr.transform.localEulerAngles = new Vector3(0, 180, 0); // the printer looks at its pallet on the building's +x side, as mouseGrid places it
			pr.AddComponent<Animation>();
			printer p = pr.AddComponent<printer>();
			p.lighter = Child(pr, "light", Vector3.up, typeof(Light));
			p.l1 = Child(pr, "l1", Vector3.zero, typeof(MeshRenderer)); p.l2 = Child(pr, "l2", Vector3.zero, typeof(MeshRenderer));
			p.l3 = Child(pr, "l3", Vector3.zero, typeof(MeshRenderer)); p.l4 = Child(pr, "l4", Vector3.zero, typeof(MeshRenderer));
			b[30] = Host.Prefab(Building("geothermal", 30, 1, 1, "GEOTHERMAL PLANT", false, false));
			b[31] = Host.Prefab(Building("biolab", 31, 2, 2, "BIOLOGY LAB", true, true));
			b[31].transform.Find("part").gameObject.AddComponent<bld_biolab>();
			b[32] = Host.Prefab(Building("geolab", 32, 2, 2, "GEOLOGY LAB", true, true));
			b[32].transform.Find("part").gameObject.AddComponent<bld_geolab>();
			b[34] = Host.Prefab(Building("refinery", 34, 2, 2, "REFINERY", true, false));
			b[35] = Host.Prefab(Building("terraformer", 35, 4, 4, "TERRAFORMER", true, false));
			b[35].transform.Find("part").gameObject.AddComponent<bld_terraform>();
			b[37] = Host.Prefab(Building("recycler", 37, 1, 1, "RECYCLER", false, false, typeof(bld_recycle)));
			b[37].tag = "recycle";
			Blanks(b[37].GetComponent<bld_recycle>()).brokenPart = Particles(b[37], "brokenPart");
			b[38] = Host.Prefab(Building("monument", 38, 1, 1, "MONUMENT", false, false, typeof(bld_monument)));
			GameObject Radar(string name)
			{
				GameObject radar = Building(name, 39, 2, 2, "RADAR", false, false, typeof(bld_radar));
				radar.tag = "radar";
				Blanks(radar.GetComponent<bld_radar>()).radar = Child(radar, "dish", Vector3.up);
				return radar;
			}
			b[39] = Host.Prefab(Radar("radar"));
			b[42] = Host.Prefab(Building("mine", 42, 4, 4, "MINE", false, false, typeof(bld_mine)));
			bld_mine mine = Blanks(b[42].GetComponent<bld_mine>());
			mine.mineRate = 1;
			mine.matHoleObj = Child(b[42], "hole", Vector3.zero, typeof(MeshRenderer));
			mine.matCoverObj = Child(b[42], "cover", Vector3.zero, typeof(MeshRenderer));
			b[43] = Host.Prefab(Building("habitat3", 43, 2, 2, "HABITAT", true, true));
			b[43].transform.Find("part").gameObject.AddComponent<bld_habitatHabitat>();
			b[44] = Host.Prefab(Building("nuclear", 44, 2, 2, "NUCLEAR REACTOR", true, true, typeof(bld_nuclear)));

			// the construction sites (1x1, 1x2, 2x2, 4x4) and the buildings the astronaut makes itself
			GameObject Site(string name, int type, int sx, int sz)
			{
				GameObject site = Prefab(name, typeof(construction));
				Unit(site, type);
				Box(site, new Vector3(0, 0.5f, 0), new Vector3(2 * sx - 0.1f, 1, 2 * sz - 0.1f));
				site.GetComponent<construction>().buildings = b;
				return site;
			}
			am.Construction1x1 = Site("Construction1x1", 18, 1, 1);
			am.Construction1x2 = Site("Construction1x2", 19, 2, 1);
			am.Construction2x2 = Site("Construction2x2", 20, 2, 2);
			am.Construction4x4 = Site("Construction4x4", 21, 4, 4);
			am.bHall1 = Hall("hall1", 15);
			am.bHall2 = Hall("hall2", 16);
			am.bHallAirlock = Hall("airlock", 45);
			am.bHallAirlock.AddComponent<GraphUpdateScene>();
			am.bHallAirlock.AddComponent<Airlock>();
			am.bHall1Road = Hall("hall1Road", 15);
			am.bHall2Road = Hall("hall2Road", 16);
			am.bPallet = Prefab("pallete", typeof(bld_pallete));
			Unit(am.bPallet, 12);
			Box(am.bPallet, new Vector3(0, 0.4f, 0), new Vector3(1.9f, 0.8f, 1.9f));
			bld_pallete pallet = am.bPallet.GetComponent<bld_pallete>();
			pallet.selectbox = selectorBox;
			pallet.boxObjs = new GameObject[6];
			for (int i = 0; i < 6; i++) pallet.boxObjs[i] = Child(am.bPallet, "box" + i, new Vector3(0, 0.2f + 0.3f * (i / 2), 0));
			am.autoTargetObj = Prefab("autoTarget", typeof(autoTargetClick));
			am.destbox = Prefab("destbox", typeof(destCube));

			// templates found by name: the farm that the astronaut clones, and the clearing left when the launchpad goes
			GameObject farm = Building("farmParent", 33, 2, 1, "FARM", false, false);
			farm.transform.position = new Vector3(-60, 0, -60);
			Child(farm, "farm", Vector3.zero, typeof(bld_farm));
			GameObject clearing = Make("removeGrid", new Vector3(-70, 0, -70), typeof(removeGrid));
			clearing.layer = 2; // a unit box that its user scales to the area; units do not touch it
			Box(clearing, Vector3.zero, Vector3.one, true);
			Make("DestroyParticle_NoSound", new Vector3(-80, 0, -80));
			Make("DestroyParticle_Sound", new Vector3(-80, 0, -80));
			// boulders that the dozer pushes (unit type 26): a solid box, which the units' triggers touch
			foreach (Vector3 at in new[] { new Vector3(42, 0.7f, 54), new Vector3(48, 0.7f, 60), new Vector3(70, 0.7f, 34) })
			{
				GameObject boulder = Make("rock", at, typeof(Rigidbody), typeof(rock), typeof(rock2));
				Unit(boulder, 26);
				Box(boulder, Vector3.zero, new Vector3(1.4f, 1.4f, 1.4f));
				boulder.GetComponent<rock2>().groundLayer = 1 << GroundLayer;
			}
			// the rock pile that blocks a pass on level 5 until a dozer clears it (it goes at once on other levels): its
			// stones block the paths, its trigger (on the units' layer, off the ground's) feels the dozer
			GameObject pile = Make("rockpile", new Vector3(30, 0, 70), typeof(rockpile));
			pile.layer = UnitLayer;
			Unit(pile, 28); // rock2 leaves types 26 (rocks), 27 (the dozer) and 28 alone
			Box(pile, new Vector3(0, 1, 0), new Vector3(6.4f, 2, 6.4f), true);
			GameObject stones = Child(pile, "stones", new Vector3(0, 1, 0), typeof(MeshRenderer));
			stones.layer = 0;
			stones.transform.localScale = new Vector3(6, 2, 6);
			Box(stones, Vector3.zero, Vector3.one);
			pile.GetComponent<rockpile>().sp = stones;
			Physics.IgnoreLayerCollision(2, UnitLayer);
			// a live radar that built radars turn with
			Radar("radarTemplate").transform.position = new Vector3(-90, 0, -90);
		}
	}
}
