/*
 * Runs the Mars colony's HUD, which OnGUI redraws every frame. Update turns the static news
 * mailbox into a ticker line and a list of notifications, and it stores ground clicks for commands
 * that are waiting for a point. OnGUI draws the resource bar, the selected unit's commands or the
 * build menu, the unit list and the draggable windows. Other scripts talk to the HUD through the
 * static fields (numNews, newsCode, selectedText) and through UnitManager's currentButton,
 * placeObj and CurrentUnit. Picking a unit from the list centres the camera on it and then calls
 * that unit's own OnMouseDown, so the unit is selected the same way a click in the world would
 * select it.
 */
using UnityEngine;
using UnityScript.Lang;

public partial class GUIHandlerMars : MonoBehaviour
    {
        /// <summary>
        /// Centres the camera on a unit and selects it by calling its component's OnMouseDown. Type
        /// 17 takes the scene object named "launchpad". Every other type takes levelUnits[un]. The
        /// return value is always 0.
        /// </summary>
        public virtual int SelectUnit(int un, int typ)
        {
            // Type 17 ignores un and finds the launchpad by name instead of through levelUnits.
            if(typ == 17)
            {
                GameObject launchpad = GameObject.Find("launchpad");
                // Only the camera's x is copied, and its height stays as it is. Because Vector3 is
                // a struct, the position is read, changed and written back.
                float zlx = launchpad.transform.root.position.x;
                Vector3 zz = UnityEngine.Camera.main.transform.position;
                zz.x = zlx;
                UnityEngine.Camera.main.transform.position = zz;

                // The camera is moved back by height divided by sqrt 3. A line at 60 degrees below
                // the horizontal then meets the ground at the target. For example, a camera at y =
                // 10 with a target at z = 40 goes to z = 40 - 5.77 = 34.23.
                float zly = (launchpad.transform.root.position.z - (1/Mathf.Sqrt(3) * UnityEngine.Camera.main.transform.position.y));
                Vector3 zzz = UnityEngine.Camera.main.transform.position;
                zzz.z = zly;
                UnityEngine.Camera.main.transform.position = zzz;
                // Calling OnMouseDown directly selects the lander through the same code a mouse
                // click on it would run.
                bld_lander lander = (bld_lander) launchpad.GetComponent(typeof(bld_lander));
                lander.OnMouseDown();
            }
            else
            {
                // un indexes levelUnits directly. UnitList passes indexes from 1 to numRovers.
                GameObject uglob = levelGen.levelUnits[un];
                float ux = uglob.transform.root.position.x;
                Vector3 uu = UnityEngine.Camera.main.transform.position;
                uu.x = ux;
                UnityEngine.Camera.main.transform.position = uu;

                // This uses the same 60-degree offset as the launchpad path, measured from the
                // unit's root object.
                float uy = (uglob.transform.root.position.z - (1/Mathf.Sqrt(3) * UnityEngine.Camera.main.transform.position.y));
                Vector3 uuu = UnityEngine.Camera.main.transform.position;
                uuu.z = uy;
                UnityEngine.Camera.main.transform.position = uuu;


                // The branch is chosen by the unit's own genericUnit type g, not by the typ
                // argument. For any type not listed below, the camera moves but nothing is
                // selected.
                int g = ((genericUnit) uglob.GetComponent(typeof(genericUnit))).getType();
			    if(g == 1)
			    {
				    AstronautMove astronautMove = (AstronautMove) uglob.GetComponent(typeof(AstronautMove));
                    astronautMove.OnMouseDown();
			    }
			    else if(g == 2)
			    {
                    // The component lives on a child object here, so GetComponentInChildren is
                    // needed. Plain GetComponent would not find it.
                    ClickToMove clickToMove = (ClickToMove) uglob.GetComponentInChildren(typeof(ClickToMove));
				    clickToMove.OnMouseDown();
			    }
			    else if(g == 12)
			    {
				    bld_pallete anim = (bld_pallete) uglob.GetComponent(typeof(bld_pallete));
				    anim.OnMouseDown();
			    }
			    else if(g == 13)
			    {
				    bld_habitat2 anim = (bld_habitat2) uglob.GetComponentInChildren(typeof(bld_habitat2));
				    anim.OnMouseDown();
			    }
			    else if(g == 8 || g == 14 || g == 15 || g == 16)
			    {
				    // Several types share bld_habitat2. Some types look for it on the root object
				    // and others on a child, and each branch must keep the lookup its prefab
				    // needs.
				    bld_habitat2 anim = (bld_habitat2) uglob.GetComponent(typeof(bld_habitat2));
				    anim.OnMouseDown();
			    }
                else if(g == 17)
                {
                    // A unit of type 17 is recentred a second time using UnitManager's stored
                    // launchpad cell, which overrides the position just taken from uglob.
                    // LaunchpadX is an int, so the camera's x lands on a whole number.
                    int zlx = UnitManager.LaunchpadX;
                    Vector3 zz = UnityEngine.Camera.main.transform.position;
                    zz.x = zlx;
                    UnityEngine.Camera.main.transform.position = zz;

                    float zly = (UnitManager.LaunchpadY - (1/Mathf.Sqrt(3) * UnityEngine.Camera.main.transform.position.y));
                    Vector3 zzz = UnityEngine.Camera.main.transform.position;
                    zzz.z = zly;
                    UnityEngine.Camera.main.transform.position = zzz;
                    bld_lander lander = (bld_lander) uglob.GetComponent(typeof(bld_lander));
                    lander.OnMouseDown();
                }
			    else if(g == 10)
			    {
				    bld_lander anim = (bld_lander) uglob.GetComponentInChildren(typeof(bld_lander));
				    anim.OnMouseDown();
			    }
			    else if(g == 22)
			    {
				    bld_habitat2 anim = (bld_habitat2) uglob.GetComponent(typeof(bld_habitat2));
				    anim.OnMouseDown();
			    }
			    else if(g == 23)
			    {
				    miner anim = (miner) uglob.GetComponentInChildren(typeof(miner));
				    anim.OnMouseDown();
			    }
			    else if(g == 24)
			    {
				    bld_habitat2 anim = (bld_habitat2) uglob.GetComponent(typeof(bld_habitat2));
				    anim.OnMouseDown();
			    }
			    else if(g == 25)
			    {
				    bld_habitat2 anim = (bld_habitat2) uglob.GetComponent(typeof(bld_habitat2));
				    anim.OnMouseDown();
			    }
			    else if(g == 27)
			    {
				    dozer anim = (dozer) uglob.GetComponentInChildren(typeof(dozer));
				    anim.OnMouseDown();
			    }
			    else if(g == 29)
			    {
				    bld_habitat2 anim = (bld_habitat2) uglob.GetComponentInChildren(typeof(bld_habitat2));
				    anim.OnMouseDown();
			    }
			    else if(g == 30)
			    {
				    bld_habitat2 anim = (bld_habitat2) uglob.GetComponent(typeof(bld_habitat2));
				    anim.OnMouseDown();
			    }
			    else if(g == 31)
			    {
				    bld_habitat2 anim = (bld_habitat2) uglob.GetComponentInChildren(typeof(bld_habitat2));
				    anim.OnMouseDown();
			    }
			    else if(g == 32)
			    {
				    bld_habitat2 anim = (bld_habitat2) uglob.GetComponentInChildren(typeof(bld_habitat2));
				    anim.OnMouseDown();
			    }
			    else if(g == 33)
			    {
				    bld_habitat2 anim = (bld_habitat2) uglob.GetComponent(typeof(bld_habitat2));
				    anim.OnMouseDown();
			    }
			    else if(g == 34)
			    {
				    bld_habitat2 anim = (bld_habitat2) uglob.GetComponentInChildren(typeof(bld_habitat2));
				    anim.OnMouseDown();
			    }
			    else if(g == 35)
			    {
				    bld_habitat2 anim = (bld_habitat2) uglob.GetComponentInChildren(typeof(bld_habitat2));
				    anim.OnMouseDown();
			    }
			    else if(g == 36)
			    {
				    forklift anim = (forklift) uglob.GetComponent(typeof(forklift));
				    anim.OnMouseDown();
			    }
			    else if(g == 37)
			    {
				    bld_habitat2 anim = (bld_habitat2) uglob.GetComponent(typeof(bld_habitat2));
				    anim.OnMouseDown();
			    }
			    else if(g == 38)
			    {
				    bld_habitat2 anim = (bld_habitat2) uglob.GetComponent(typeof(bld_habitat2));
				    anim.OnMouseDown();
			    }
			    else if(g == 39)
			    {
				    bld_habitat2 anim = (bld_habitat2) uglob.GetComponent(typeof(bld_habitat2));
				    anim.OnMouseDown();
			    }
			    else if(g == 41)
			    {
				    bld_habitat2 anim = (bld_habitat2) uglob.GetComponent(typeof(bld_habitat2));
				    anim.OnMouseDown();
			    }
			    else if(g == 42)
			    {
				    bld_habitat2 anim = (bld_habitat2) uglob.GetComponent(typeof(bld_habitat2));
				    anim.OnMouseDown();
			    }
			    else if(g == 43)
			    {
				    bld_habitat2 anim = (bld_habitat2) uglob.GetComponentInChildren(typeof(bld_habitat2));
				    anim.OnMouseDown();
			    }
			    else if(g == 44)
			    {
				    bld_habitat2 anim = (bld_habitat2) uglob.GetComponentInChildren(typeof(bld_habitat2));
				    anim.OnMouseDown();
			    }
            }
            // Callers get no result from this method. It acts only through the camera and the
            // OnMouseDown calls.
            return 0;
        }

        /// <summary>
        /// The DuckTyped attribute lets UnityScript callers use the returned object without casting
        /// it.
        /// </summary>
        [Boo.Lang.DuckTyped()]
        public virtual object GetControlType(int th)
        {
            // Maps a unit type code to its icon texture. Codes 10 and 17 both get the launchpad
            // icon. Any code not listed falls through to a boxed 0, which UnitList's "as
            // Texture2D" turns into null, and UnitList then skips that unit.
            if(th == 1)
            {
                return mini_astronaut;
            }
            else if(th == 2)
            {
                return mini_rover;
            }
            else if(th == 11)
            {
                return mini_methane;
            }
            else if(th == 12)
            {
                return bldPallete;
            }
            else if(th == 13)
            {
                return bldHabitat;
            }
            else if(th == 8)
            {
                return bldSolarPanel;
            }
            else if(th == 14)
            {
                return bldGreenhouse;
            }
            else if(th == 15)
            {
                return bldTunnel1;
            }
            else if(th == 16)
            {
                return bldTunnel2;
            }
            else if(th == 10)
            {
                return bldLaunchpad;
            }
            else if(th == 17)
            {
                return bldLaunchpad;
            }
            else if(th == 22)
            {
                return bldCryoWater;
            }
            else if(th == 23)
            {
                return mini_miner;
            }
            else if(th == 24)
            {
                return bldOxygen;
            }
            else if(th == 25)
            {
                return bldCryoMeth;
            }
            else if(th == 27)
            {
                return mini_dozer;
            }
            else if(th == 29)
            {
                return bldPrinter;
            }
            else if(th == 30)
            {
                return bldGeothermal;
            }
            else if(th == 31)
            {
                return bldBiolab;
            }
            else if(th == 32)
            {
                return bldGeolab;
            }
            else if(th == 33)
            {
                return bldFarm;
            }
            else if(th == 34)
            {
                return bldRefinery;
            }
            else if(th == 35)
            {
                return bldTerraform;
            }
            else if(th == 36)
            {
                return mini_forklift;
            }
            else if(th == 37)
            {
                return bldRecycle;
            }
            else if(th == 38)
            {
                return bldMonument;
            }
            else if(th == 39)
            {
                return bldRadar;
            }
            else if(th == 41)
            {
                return bldBonusHall;
            }
            else if(th == 42)
            {
                return bldBonusMine;
            }
            else if(th == 43)
            {
                return bldBonusHabitat;
            }
            else if(th == 44)
            {
                return bldBonusNuclear;
            }
            // This is a boxed int, not a texture, so callers must test the type before using the
            // result.
            return 0;
        }
        
        /// <summary>
        /// Draws one notification at a time and pages through newsWindowText. Index 0 of that list
        /// is a placeholder, so items run from 1 to newsWindow.
        /// </summary>
        public virtual void MakeNewsWindow(int windowID)
        {
            // With buttons 62 wide and gaps of 7, the three buttons start at x = 8, 77 and 146 and
            // end at 208, inside the 230-wide window that Start sets up.
            int buttonWidth = 62;
            int gap = 7;
            int bottomY = 172;
            GUIStyle popStyle9 = new GUIStyle();
            popStyle9.normal.textColor = new Color(0.9f, 0.9f, 0.9f);
            popStyle9.fontSize = 12;
            popStyle9.wordWrap = true;
            GUIStyle popStyle10 = new GUIStyle();
            popStyle10.normal.textColor = Color.white;
            popStyle10.fontSize = 12;
            popStyle10.fontStyle = FontStyle.Bold;
            popStyle10.alignment = TextAnchor.LowerCenter;
            // The header shows the position in the list, for example "Notification 2/5" when
            // newsWindowItem is 2 and newsWindow is 5.
            string newsStr = ("Notification " + newsWindowItem.ToString() + "/" + newsWindow.ToString());
            GUI.Label(new Rect(6, 0, 216, 25), newsStr, popStyle10);
            // The list stores notice codes as boxed objects, so each one is unboxed to an int and
            // turned into text by GetNewsText.
            GUI.Label(new Rect(10, 40, 196, 120), GetNewsText(((int) newsWindowText[newsWindowItem])), popStyle9);
            if(GUI.Button(new Rect(gap + 1, bottomY, buttonWidth, uButHeight-6), "Previous", whiteButton))
            {
                ((soundManager) UnityEngine.Camera.main.GetComponent(typeof(soundManager))).playSound(1001);
                // The lower limit is 1, not 0, so the placeholder at index 0 is never shown.
                if(newsWindowItem > 1)
                {
                    newsWindowItem--;
                }
            }
            if(GUI.Button(new Rect(gap*2 + buttonWidth + 1, bottomY, buttonWidth, uButHeight-6), "Next", whiteButton))
            {
                ((soundManager) UnityEngine.Camera.main.GetComponent(typeof(soundManager))).playSound(1001);
                // newsWindow is the index of the last real item, so Next stops there.
                if(newsWindowItem < newsWindow)
                {
                    newsWindowItem++;
                }
            }
            if(GUI.Button(new Rect(gap*3 + buttonWidth*2 + 1, bottomY, buttonWidth, uButHeight-6), "Close", whiteButton))
            {
                ((soundManager) UnityEngine.Camera.main.GetComponent(typeof(soundManager))).playSound(1001);
                // Closing also empties the list. The next notice that Update accepts puts a new
                // placeholder at index 0 before adding itself.
                newsWindow = 0;
                newsWindowText.Clear();
            }
            // Only the top 32 pixels of the window act as the drag handle, so the buttons below
            // still take clicks.
            GUI.DragWindow(new Rect(0,0,300,32));
        }
        
        /// <summary>
        /// Turns a notice code into its text. The codes used are 1 to 4, 10 to 62 and 101 to 105.
        /// Code 98 and any unknown code give an empty string, never null. Codes 50, 51 and 52 share
        /// one text.
        /// </summary>
        public virtual string GetNewsText(int txtcode)
        {
            string temp = null;
            temp = "";
            if(txtcode == 1)
            {
                temp = "There is insufficient food to support the colony. Build a greenhouse or bring additional food resources on the next launch.";
            }
            else if(txtcode == 2)
            {
                temp = "Your rocket has finished fueling and is ready to launch.";
            }
            else if(txtcode == 3)
            {
                temp = "Extract methane by building a cryotank over a methane resource. Small landers may be refuled with a methane extractor";
            }
            else if(txtcode == 4)
            {
                temp = "You have insufficient water to refuel the rocket. Extract water by building a cryotank over a water resource.";
            }
            else if(txtcode == 101)
            {
                temp = "Ore can be extracted with a mining vehicle and processed with a refinery. Use a 3D printer to print supplies from ore.";
            }
            else if(txtcode == 102)
            {
                temp = "Clay is required for research at the biology lab. Finding clay could suggest a nearby water source.";
            }
            else if(txtcode == 103)
            {
                temp = "Gypsum is required for research at the biology lab, allowing new farming techniques to be developed.";
            }
            else if(txtcode == 104)
            {
                temp = "Subsurface ice may be extracted by building a cryotank over the resource. Water is necessary for growing food, drinking, and refueling rockets.";
            }
            else if(txtcode == 105)
            {
                temp = "Methane may be extracted by building a cryotank over the resource. Methane is used to refuel rockets.";
            }
            else if(txtcode == 10)
            {
                temp = "There are insufficient water reserves. Build a cryotank over a water resource or bring more water on the next launch.";
            }
            else if(txtcode == 11)
            {
                temp = "There is insufficient food to support the colony. Build additional greenhouses or bring more food on the next launch.";
            }
            else if(txtcode == 12)
            {
                temp = "There are insufficient water reserves. Build a cryotank over a water resource or bring more water on the next launch.";
            }
            else if(txtcode == 13)
            {
                temp = "The miner has cleaned the area of minerals. Move to a new location or return the miner to a refinery for mineral processing.";
            }
            else if(txtcode == 14)
            {
                temp = "A new strain of microflora has been developed.";
            }
            else if(txtcode == 15)
            {
                temp = "There are insufficient resources to complete the research. 200 kg of clay and 200 kg of gypsum are required.";
            }
            else if(txtcode == 16)
            {
                temp = "There are insufficient resources to complete the research. Use the Dozer to push boulders into the geology lab rock grinder.";
            }
            else if(txtcode == 17)
            {
                temp = "Refinery efficiency has been upgraded. The refinery will now process minerals more effectively, resulting in a higher yield.";
            }
            else if(txtcode == 18)
            {
                temp = "A colonist has died from exposure. Life on Mars is rough, and sometimes losses are not preventable.";
            }
            else if(txtcode == 19)
            {
                temp = "A pressurized tube or habitat is low on oxygen! This area should be sealed off to prevent colonists from entering until oxygen has been restored.";
            }
            else if(txtcode == 20)
            {
                temp = "A meteorite has crippled part of the colony! This area should be sealed off quickly to prevent oxygen from escaping.";
            }
            else if(txtcode == 21)
            {
                temp = "This area should be sealed off quickly from the rest of the colony to prevent oxygen levels from falling.";
            }
            else if(txtcode == 22)
            {
                temp = "The pallet that the 3D printer is attached to is full. Move the contents of this pallet to continue printing.";
            }
            else if(txtcode == 23)
            {
                temp = "60 kg of ore is required to use the 3D printer. Once a miner has collected ore, bring the miner to a refinery to process material for printing.";
            }
            else if(txtcode == 24)
            {
                temp = "Solar panels gather dust over time, limiting the ability of the panels to generate electricity. Panels may be reparied with an astronaut.";
            }
            else if(txtcode == 25)
            {
                temp = "Act quickly to seal off any areas damaged by meteorites in order to keep oxygen levels at nominal levels.";
            }
            else if(txtcode == 26)
            {
                temp = "Act quickly to seal off any areas damaged by meteorites in order to keep oxygen at nominal levels.";
            }
            else if(txtcode == 27)
            {
                temp = "Dust devils can destroy most structures that lie in their path. Dust devil movement is erratic and unpredictable.";
            }
            else if(txtcode == 28)
            {
                temp = "In order to complete the research, aquire rock samples by using the Dozer to push boulders into the rock grinder on the back of the geology lab.";
            }
            else if(txtcode == 29)
            {
                temp = "Build additional solar panels or geothermal power plants, or repair any solar panels in need of maintenance.";
            }
            else if(txtcode == 30)
            {
                temp = "Build additional habitats, and ensure that each habitat has sufficient oxygen.";
            }
            else if(txtcode == 31)
            {
                temp = "Bring additional colonists or astronauts. Fires, air leaks, food spoiling, and other disasters occur when the population is too low.";
            }
            else if(txtcode == 32)
            {
                temp = "Mars has been successfully terraformed, and the atmosphere now contains a breathable amount of oxygen. Oxygen generators are no longer required for survival.";
            }
            else if(txtcode == 33)
            {
                temp = "It is only possible to have one launchpad. A launchpad can be moved by destroying the current launchpad first.";
            }
            else if(txtcode == 34)
            {
                temp = "A geology lab is required to build geothermal power plants and 3D printers.";
            }
            else if(txtcode == 35)
            {
                temp = "A biology lab is required to build farms.";
            }
            else if(txtcode == 36)
            {
                temp = "Some advanced structures require a launchpad, as the raw materials can only be transported by larger rockets.";
            }
            else if(txtcode == 37)
            {
                temp = "A population of 8 is required for some structures. Without enough colonists to run the colony, disasters may strike.";
            }
            else if(txtcode == 38)
            {
                temp = "Terraforming projects are large-scale endeavors and require a biology lab, a geology lab, and a population greater than 36.";
            }
            else if(txtcode == 39)
            {
                temp = "Click the red launch button to return to the launchpad and load another rocket.";
            }
            else if(txtcode == 40)
            {
                temp = "Land a rocket in the area designated by the blue arrow. If the landing zone is red, an obstacle is in the way. If the zone is green, the landing may be performed.";
            }
            else if(txtcode == 41)
            {
                temp = "Select the lander and deploy an astronaut.";
            }
            else if(txtcode == 42)
            {
                temp = "Select the astronaut and right click on the lander to pick up a box. Click the 'build' button and build a pallet in the area designated by the blue arrow.";
            }
            else if(txtcode == 43)
            {
                temp = "Continue unloading supplies until the pallet is full.";
            }
            else if(txtcode == 44)
            {
                temp = "Using the astronaut, pick up a box from the pallet. On the build menu, select a solar panel and place the solar panel in the area designated by the blue arrow. The solar panel requires two supplies to construct.";
            }
            else if(txtcode == 45)
            {
                temp = "Now that there is power, build a straight hallway in the area indicated by the blue arrow. Press TAB to orient the hallway so that the black arrow faces left. Then build a habitat next to the hallway. Press TAB to align the habitat entrance with the hallway door.";
            }
            else if(txtcode == 46)
            {
                temp = "The habitat needs oxygen to function. Build an oxygen generator below the hallway by pressing TAB until the black arrow points up. Then click on the hallway and open the left door so that oxygen can flow to the habitat.";
            }
            else if(txtcode == 47)
            {
                temp = "Now deploy the rover. Press 'explore' and navigate the rover to the blue arrow. Press the button on the corner of the minimap to turn on resource mode. Once the rover discovers water, build a water cryotank over the resource.";
            }
            else if(txtcode == 48)
            {
                temp = "No colonists available to recruit";
            }
            else if(txtcode == 49)
            {
                temp = "Astronaut recruited";
            }
            else if(txtcode == 50)
            {
                temp = "There is insufficient water or population to support a nuclear reactor. Shut down nuclear cores to avoid a meltdown.";
            }
            else if(txtcode == 51)
            {
                temp = "There is insufficient water or population to support a nuclear reactor. Shut down nuclear cores to avoid a meltdown.";
            }
            else if(txtcode == 52)
            {
                temp = "There is insufficient water or population to support a nuclear reactor. Shut down nuclear cores to avoid a meltdown.";
            }
            else if(txtcode == 53)
            {
                temp = "Hallway armor has been upgraded. Halls will now be better protected against meteorite impacts and dust devils.";
            }
            else if(txtcode == 54)
            {
                temp = "Solar panel output reduced. Increased levels of dust may break buildings or equipment.";
            }
            else if(txtcode == 55)
            {
                temp = "Stop all motorized units during high solar activity. Low levels of armor may expose colonists to radiation.";
            }
            else if(txtcode == 56)
            {
                temp = "Increased dust levels during the storm have destroyed part of the colony.";
            }
            else if(txtcode == 57)
            {
                temp = "The dust storm is over. Power levels will return to normal.";
            }
            else if(txtcode == 58)
            {
                temp = "The period of high solar activity is over. Motorized units may resume operation.";
            }
            else if(txtcode == 59)
            {
                temp = "Motorized units should not be used during periods of high solar activity.";
            }
            else if(txtcode == 60)
            {
                temp = "No supplies are available.";
            }
            else if(txtcode == 61)
            {
                temp = "This area is not reachable due to terrain or buildings blocking the path.";
            }
            else if(txtcode == 62)
            {
                temp = "Hallways may be upgraded to arboretums. Upgrading requires 20 kg ore and 20 kg clay.";
            }
            else if(txtcode == 98)
            {
                temp = "";
            }
            else
            {
                temp = "";
            }
            return temp;
        }
        
        /// <summary>
        /// Draws the rover spectrometer. It plots the first 260 entries of graphArr as a line in a
        /// 260 by 120 texture and shows entries 260 to 264 as percentages. OnGUI only calls it
        /// while a unit of type 2 is selected.
        /// </summary>
        public virtual void MakeGraphWindow(int windowID)
        {
            int buttonWidth = 100;
            int gap = 7;
            int bottomY = 172;
            GUIStyle popStyle9 = new GUIStyle();
            popStyle9.normal.textColor = new Color(0.1f, 0.1f, 0.1f);
            popStyle9.fontSize = 12;
            popStyle9.wordWrap = true;
            popStyle9.alignment = TextAnchor.LowerLeft;
            GUIStyle popStyle10 = new GUIStyle();
            popStyle10.normal.textColor = Color.white;
            popStyle10.fontSize = 12;
            popStyle10.fontStyle = FontStyle.Bold;
            popStyle10.alignment = TextAnchor.LowerCenter;
            GUI.Label(new Rect(6, 0, 400, 25), "Rover Instrument: Laser Raman Spectrometer", popStyle10);
            GUI.Label(new Rect(90, bottomY, 200, 14), "Wavenumber [cm-1]", popStyle9);
            // Close clears graphWindow, so OnGUI stops opening this window from the next frame.
            if(GUI.Button(new Rect(290, 140, buttonWidth, uButHeight-6), "Close", whiteButton))
            {
                graphWindow = 0;
                ((soundManager) UnityEngine.Camera.main.GetComponent(typeof(soundManager))).playSound(1001);
            }
            // graphPlot2 starts each frame as a copy of the blank background, which erases the
            // previous frame's trace before the new one is drawn.
            graphPlot2.SetPixels(graphPlot.GetPixels(0,0,260,120));
            Color pcolor = Color.cyan;
            // New data is fetched at most every 0.2 seconds. Between fetches the same array is
            // drawn again.
            if(Time.time > graphTimer)
            {
                // The data comes from the ClickToMove component on a child of the currently
                // selected unit. GetData's array replaces the whole field, so it has to supply all
                // 265 entries read below.
                graphArr = ((ClickToMove) 
                    levelGen.levelUnits[UnitManager.CurrentUnit].GetComponentInChildren(typeof(ClickToMove))).GetData();
                graphTimer = Time.time + 0.2f;
            }
            // Each column p gets a vertical run from the previous sample's height to its own,
            // which keeps the trace unbroken. For example, samples of 30 then 34 colour pixels
            // (5,30) to (5,33) in column 5.
            for(int p=0; p<260; p++)
            {
            // The first else belongs to the inner comparison and the last else belongs to "p > 0".
            // Column 0 therefore gets a single pixel, and an equal pair of samples draws nothing
            // in that column.
            if(p > 0)
                if((int)graphArr[p-1] < (int)graphArr[p])    
                    for(int pp=(int)graphArr[p-1]; pp<(int)graphArr[p]; pp++)
                        graphPlot2.SetPixel(p, pp, pcolor);
                else
                    for(int pp=(int)graphArr[p]; pp<(int)graphArr[p-1]; pp++)
                        graphPlot2.SetPixel(p, pp, pcolor);
                else    graphPlot2.SetPixel(p, (int)graphArr[p], pcolor);
            }
            // SetPixel only changes the CPU copy of the texture. Apply uploads it, and without
            // Apply DrawTexture would show the old image.
            graphPlot2.Apply();
            GUI.DrawTexture(new Rect(17, 37, 260, 120), graphPlot2);
            
            GUI.Label(new Rect(290, 35, 100, 14), "Spectral Analysis:", popStyle9);
            GUI.Label(new Rect(290, 53, 130, 14), "Gypsum:", popStyle9);
            GUI.Label(new Rect(290, 68, 130, 14), "Clay:", popStyle9);
            GUI.Label(new Rect(290, 83, 130, 14), "Ore:", popStyle9);
            GUI.Label(new Rect(290, 98, 130, 14), "Ice:", popStyle9);
            GUI.Label(new Rect(290, 113, 130, 14), "Methane:", popStyle9);
            // Entries 260 to 264 hold the percentages for gypsum, clay, ore, ice and methane, in
            // the order of the labels above.
            GUI.Label(new Rect(360, 53, 130, 14), (graphArr[260].ToString() + "%"), popStyle9);
            GUI.Label(new Rect(360, 68, 130, 14), (graphArr[261].ToString() + "%"), popStyle9);
            GUI.Label(new Rect(360, 83, 130, 14), (graphArr[262].ToString() + "%"), popStyle9);
            GUI.Label(new Rect(360, 98, 130, 14), (graphArr[263].ToString() + "%"), popStyle9);
            GUI.Label(new Rect(360, 113, 130, 14), (graphArr[264].ToString() + "%"), popStyle9);
            GUI.DragWindow(new Rect(0, 0, 600, 32));
        }

        // The HUD's state, shared with the scripts that post news, open windows or read the selection.
        public static int numNews, newsPos, newsCode, newsX, newsZ;
        /// <summary>
        /// selectedText is written by the unit scripts and drawn under the resource bar. Update
        /// clears it when the selection changes and no script supplied new text.
        /// </summary>
        public static string newsText = "", selectedText = "";
        /// <summary>
        /// These statics survive scene loads, which is why Start zeroes them for every level.
        /// </summary>
        public static int cursor, helperGUI, submenu, exitmenu, helpWindow, resWindow, bacWindow, minerals;
        public static float hSliderValue = 0.5f;
        public static bool toggleSolarPanel = true;
        public static Rect resWindowRect, bacWindowRect;
        /// <summary>
        /// These fields are declared here but not used by the methods in this class.
        /// </summary>
        public static int patchglobal_pop100, patchglobal_pop36, patchglobal_research, patchglobal_terraform;

        /// <summary>
        /// These are the icons that GetControlType hands out, one per unit or building type.
        /// </summary>
        public Texture2D mini_astronaut, mini_rover, mini_methane, mini_miner, mini_dozer, mini_forklift;
        public Texture2D bldPallete, bldHabitat, bldSolarPanel, bldGreenhouse, bldTunnel1, bldTunnel2, bldLaunchpad, bldCryoWater, bldOxygen, bldCryoMeth, bldPrinter;
        public Texture2D bldGeothermal, bldBiolab, bldGeolab, bldFarm, bldRefinery, bldTerraform, bldRecycle, bldMonument, bldRadar, bldBonusHall, bldBonusMine, bldBonusHabitat, bldBonusNuclear;
        public Texture2D graphPlot, graphPlot2, exitMenuGenetics1, exitMenuGenetics2, exitMenuGenetics3, exitMenuGenetics4, exitMenuGenetics5;
        public GUIStyle whiteButton, whiteButton2;
        public GameObject selectbox2;
        /// <summary>
        /// Button height used by the news and graph windows. Their buttons are 6 pixels shorter,
        /// which is 26 at the default of 32.
        /// </summary>
        public int uButHeight = 32;
        /// <summary>
        /// newsWindow is the index of the last notification while its window is open, or 0 when it
        /// is closed. newsWindowShow comes from the "toggleMsg" preference, and 1 means every
        /// notice opens the window.
        /// </summary>
        public int newsWindow, newsWindowItem, newsWindowShow, newNotArrNum, graphWindow, currentScreen, tmpStr, tmpStrain;
        /// <summary>
        /// Once the list is non-empty, it holds a placeholder 0 at index 0 followed by notice codes
        /// in the order they arrived.
        /// </summary>
        public Array newsWindowText = new Array();
        public float graphTimer;
        /// <summary>
        /// Entries 0 to 259 are the plot heights in pixels and entries 260 to 264 are the mineral
        /// percentages.
        /// </summary>
        public int[] graphArr = new int[265];
        public Vector2 scrollViewVector3;

        // What the lander unloads.
        public GameObject rover, astronaut, methaneExtractor, miner, dozer, forklift;
        public string tickerText = "";
        public float tickerTime;
        /// <summary>
        /// The command panel's area. Commands draws inside it, and Update ignores ground clicks
        /// that fall within it.
        /// </summary>
        public Rect commandRect = new Rect(0, 0, 320, 240);
        public Rect newsWindowRect, graphWindowRect;
        /// <summary>
        /// Tells whether a blueprint was waiting in the previous OnGUI frame.
        /// </summary>
        bool blueprintWaited;
        /// <summary>
        /// The unit that was selected in the previous Update. Update uses it to notice when the
        /// selection changes.
        /// </summary>
        int textUnit;
        /// <summary>
        /// The HUD's own instance of selectedText. Update compares against it by reference.
        /// </summary>
        string textCopy;

        /// <summary>
        /// Resets the static HUD state and lays out the windows from the current screen size.
        /// </summary>
        public virtual void Start()
        {
            // a new level: nothing of the last one's HUD stays
            numNews = cursor = helperGUI = submenu = exitmenu = helpWindow = resWindow = bacWindow = minerals = 0;
            newsText = selectedText = "";
            // Notifications open on their own unless the player has turned the "toggleMsg"
            // preference off. The default is 1, meaning on.
            newsWindowShow = PlayerPrefs.GetInt("toggleMsg", 1);
            // The command panel is 320 by 240 and sits against the bottom-left corner of the
            // screen.
            commandRect = new Rect(0, Screen.height - 240, 320, 240);
            resWindowRect = new Rect(Screen.width / 2 - 140, 60, 280, 200);
            bacWindowRect = new Rect(Screen.width / 2 - 200, 100, 400, 207);
            newsWindowRect = new Rect(Screen.width - 460, 60, 230, 205);
            graphWindowRect = new Rect(Screen.width / 2 - 220, 60, 440, 200);
        }

        /// <summary>
        /// Handles work that must happen once per frame rather than once per GUI event: taking in
        /// news, following the selection, and recording ground clicks.
        /// </summary>
        public virtual void Update()
        {
            // a script posted news: the ticker shows it; a notification joins the list, and the urgent ones open it
            if (numNews == 1)
            {
                // numNews is a one-shot flag. Clearing it first means each posted notice is taken
                // once, even though OnGUI may run several times in the same frame.
                numNews = 0;
                tickerText = newsText;
                tickerTime = Time.time + 6;
                // A priority of 0 puts the notice only on the ticker. A priority above 0 also adds
                // it to the list, and a priority of 2 opens the window even when the player has
                // turned notifications off.
                int priority = GetNewsPriority(newsCode);
                if (priority > 0)
                {
                    // The placeholder is added first so that real items start at index 1, as
                    // MakeNewsWindow's paging expects.
                    if (newsWindowText.length == 0) newsWindowText.Add(0);
                    newsWindowText.Add(newsCode);
                    newNotArrNum++;
                    if (newsWindowShow == 1 || priority == 2)
                    {
                        // Jumps to the newest item. For example, with a placeholder and three
                        // codes the length is 4, so both newsWindow and newsWindowItem become 3.
                        newsWindow = newsWindowText.length - 1;
                        newsWindowItem = newsWindow;
                    }
                }
            }
            // The cursor hint lasts only while some command is waiting.
            if (UnitManager.currentButton == 0) cursor = 0;
            // the HUD keeps its own copy of the selected unit's text: a newly selected unit whose script sets none does not keep the last one's
            if (UnitManager.CurrentUnit != textUnit && ReferenceEquals(selectedText, textCopy))
                selectedText = "";
            // The selected unit is recorded only after the comparison above has been made.
            textUnit = UnitManager.CurrentUnit;
            // Whenever a script has assigned new text, the HUD takes it and keeps its own
            // instance. A reference that later differs from textCopy therefore means a script
            // wrote to selectedText again.
            if (!ReferenceEquals(selectedText, textCopy))
                textCopy = selectedText = new string(selectedText.ToCharArray());
            // a click on the ground while a command waits for its point
            if (UnitManager.currentButton > 0 && UnitManager.placeObj == 0 && Input.GetKeyDown(KeyCode.Mouse0)
                && !commandRect.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y)))
            {
                // The ray is cast only against layer 8 (the mask 1 << 8). If it hits nothing, the
                // previous currentButtonLoc is kept.
                RaycastHit hit;
                if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, Mathf.Infinity, 1 << 8))
                    UnitManager.currentButtonLoc = hit;
            }
        }

        /// <summary>
        /// Called by Unity for every GUI event, so everything here is drawn and tested again on
        /// each call. Button presses take effect during the call in which they are detected.
        /// </summary>
        public virtual void OnGUI()
        {
            GUIStyle text = new GUIStyle();
            text.normal.textColor = Color.white;
            text.fontSize = 12;
            text.wordWrap = true;
            // Power is shown as the net of added minus used, and food, water and methane are cut
            // down to whole numbers.
            GUI.Label(new Rect(10, 5, Screen.width - 20, 20), "Sol " + UnitManager.sols + "   Population " + UnitManager.resPop + "/" + UnitManager.resPopCapacity
                + "   Food " + (int)UnitManager.resFoodTot + " kg   Water " + (int)UnitManager.resWaterTot + " L   Power " + (UnitManager.resPowerAdd - UnitManager.resPowerSub)
                + "   Ore " + UnitManager.resOre + " kg   Methane " + (int)UnitManager.resMeth + " kg", text);
            // Each notice stays on the ticker for 6 seconds after Update takes it in.
            if (Time.time < tickerTime) GUI.Label(new Rect(Screen.width / 2 - 200, 28, 400, 20), tickerText, text);
            // Cursor 1 is Route, 2 is Move, and any other value above 0 is Demolish, matching the
            // cursor types WaitForPoint receives from the command buttons.
            if (cursor > 0) GUI.Label(new Rect(Screen.width / 2 - 200, 48, 400, 20), cursor == 1 ? "Route: click the ground" : cursor == 2 ? "Move: click the ground" : "Demolish: click a building", text);

            GUI.Label(new Rect(10, Screen.height - 235, 300, 60), selectedText, text);
            // while a blueprint waits (and in the frame whose click placed it), only the area that mouseGrid leaves to the HUD has controls
            bool waiting = UnitManager.placeObj > 0 || blueprintWaited;
            // Recording the current state for the next frame keeps the controls hidden during the
            // frame in which the placing click lowered placeObj to 0, so that one click cannot
            // also press a HUD button.
            blueprintWaited = UnitManager.placeObj > 0;
            if (waiting)
            {
                if (GUI.Button(new Rect(Screen.width / 2 + 250, Screen.height - 115, 90, 26), "Resources", whiteButton))
                    SwitchMap();
                // Cancel is offered only while a blueprint is still waiting and placeObj is not
                // 10.
                if (blueprintWaited && UnitManager.placeObj != 10 && GUI.Button(new Rect(Screen.width / 2 + 250, Screen.height - 85, 90, 26), "Cancel", whiteButton))
                    CancelBlueprint();
                // Returning here skips the command panel, the unit list, the windows and the
                // achievement box.
                return;
            }
            Commands(text);
            UnitList();

            if (GUI.Button(new Rect(Screen.width - 110, Screen.height - 40, 100, 30), "Menu", whiteButton)) GoMenu();
            if (GUI.Button(new Rect(Screen.width - 220, Screen.height - 40, 100, 30), "Resources", whiteButton)) SwitchMap();
            if (GUI.Button(new Rect(Screen.width - 330, Screen.height - 40, 100, 30), "Notifications", whiteButton)) SwitchNotifications();
            // This button toggles the resource history window (resWindow), not the spectrometer.
            if (GUI.Button(new Rect(Screen.width - 440, Screen.height - 40, 100, 30), "Graph", whiteButton)) resWindow = 1 - resWindow;
            if (GUI.Button(new Rect(Screen.width - 550, Screen.height - 40, 100, 30), "Rotate", whiteButton)) GetComponent<MouseRtsJS>().Rotate();
            GUI.Label(new Rect(Screen.width - 330, Screen.height - 70, 100, 20), "Volume", text);
            hSliderValue = GUI.HorizontalSlider(new Rect(Screen.width - 220, Screen.height - 65, 210, 15), hSliderValue, 0, 1);

            // Each window has its own ID (10 to 13), and Unity needs distinct IDs to keep each
            // window's position and focus apart. The returned rect carries the result of any drag.
            if (newsWindow > 0) newsWindowRect = GUI.Window(10, newsWindowRect, MakeNewsWindow, "");
            // the spectrometer reads the selected rover: its window closes when the selection changes, as the microflora window does
            if (UnitManager.uType != 2)
                graphWindow = 0;
            if (graphWindow == 1) graphWindowRect = GUI.Window(11, graphWindowRect, MakeGraphWindow, "");
            if (bacWindow == 1) bacWindowRect = GUI.Window(12, bacWindowRect, MakeBacWindow, "");
            if (resWindow == 1) resWindowRect = GUI.Window(13, resWindowRect, MakeResWindow, "");
            // exitmenu selects the achievement text. Indexes 5, 6 and 7 have text, and lower or
            // out-of-range values show an empty label.
            if (exitmenu > 0)
            {
                string[] patches = { "", "", "", "", "", "Population 100: a hundred people live in the colony!", "Population 36: the colony grows with no losses!", "Research: new farming and refining techniques!" };
                GUI.Box(new Rect(Screen.width / 2 - 200, Screen.height / 2 - 60, 400, 120), "Achievement");
                GUI.Label(new Rect(Screen.width / 2 - 180, Screen.height / 2 - 30, 360, 40), exitmenu < patches.Length ? patches[exitmenu] : "", text);
                if (GUI.Button(new Rect(Screen.width / 2 - 50, Screen.height / 2 + 20, 100, 26), "Close", whiteButton)) exitmenu = 0;
            }
        }

        // The selected unit's commands, and the build menu.
        public virtual void Commands(GUIStyle text)
        {
            // Inside the group, rects are measured from commandRect's corner, so every y below is
            // relative to the panel.
            GUI.BeginGroup(commandRect);
            // An out-of-range CurrentUnit, including a negative one, gives null, so only the
            // astronaut and build menus can be drawn without a unit.
            GameObject unit = UnitManager.CurrentUnit >= 0 && UnitManager.CurrentUnit < levelGen.levelUnits.Length ? levelGen.levelUnits[UnitManager.CurrentUnit] : null;
            int y = 70;
            // A unit of type 1 gets the Move, Route, Demolish and Build buttons until Build
            // switches submenu to 1.
            if (UnitManager.uType == 1 && submenu == 0)
            {
                // Each call pairs a currentButton code with the cursor hint shown in OnGUI: Move
                // is (1, 2), Route is (2, 1) and Demolish is (10, 3).
                if (GUI.Button(new Rect(10, y, 70, 26), "Move", whiteButton)) WaitForPoint(1, 2);
                if (GUI.Button(new Rect(85, y, 70, 26), "Route", whiteButton)) WaitForPoint(2, 1);
                if (GUI.Button(new Rect(160, y, 70, 26), "Demolish", whiteButton)) WaitForPoint(10, 3);
                if (GUI.Button(new Rect(235, y, 70, 26), "Build", whiteButton))
                {
                    submenu = 1;
                    Camera.main.GetComponent<soundManager>().playSound(1001);
                }
            }
            else if (UnitManager.uType == 1)
            {
                // the build menu: each button's currentButton code, which AstronautMove.Update turns into its placeObj
                int[] codes = { 9, 4, 6, 7, 23, 3, 5, 8, 11, 12, 13, 14, 15, 16, 17, 18, 19, 20, 37, 21, 22, 24, 25, 26 };
                // These names run in parallel with codes, one per index, so both arrays must stay
                // the same length and order.
                string[] names = { "Pallet", "Solar Panel", "Hall", "Junction", "Airlock", "Habitat", "Greenhouse", "Launchpad", "Water Tank", "O2 Gen.",
                    "Meth. Tank", "Printer", "Geothermal", "Biolab", "Geolab", "Farm", "Refinery", "Terraform", "Recycler", "Monument", "Radar", "Mine", "Habitat 2", "Nuclear" };
                // Buttons sit in rows of four, 75 pixels apart and 28 pixels down, starting at y -
                // 40. The 24th button (i = 23) lands at (235, 170), above Back at y + 130 = 200.
                for (int i = 0; i < codes.Length; i++)
                    if (GUI.Button(new Rect(10 + (i % 4) * 75, y - 40 + (i / 4) * 28, 72, 26), names[i], whiteButton2))
                    {
                        // A broken rule posts its notice and leaves currentButton unchanged, so no
                        // blueprint starts. Either way the menu closes.
                        int rule = BuildRule(codes[i]);
                        if (rule > 0) PostNotice(rule);
                        else UnitManager.currentButton = codes[i];
                        submenu = 0;
                        Camera.main.GetComponent<soundManager>().playSound(1001);
                    }
                if (GUI.Button(new Rect(10, y + 130, 72, 26), "Back", whiteButton)) submenu = 0;
            }
            else if (unit != null)
            {
                UnitCommands(unit, y, text);
            }
            GUI.EndGroup();
        }

        // The commands of a selected unit other than an astronaut, by its type.
        public virtual void UnitCommands(GameObject unit, int y, GUIStyle text)
        {
            // Types 10 and 17 both show the lander panel.
            if (UnitManager.uType == 10 || UnitManager.uType == 17)
            {
                bld_lander lander = unit.GetComponentInChildren<bld_lander>();
                // inv is read at indexes 0 to 7, in step with names, things and prefabs.
                int[] inv = lander.GetInv();
                GUI.Label(new Rect(10, y - 40, 300, 36), "LANDER  Fuel: " + lander.GetFuel() + "%  Supplies: " + lander.GetBoxes(), text);
                string[] names = { "Rover", "", "Astronaut", "", "Methane Ext.", "Mineral Ext.", "Dozer", "Forklift" };
                int[] things = { 1, 3, 2, 0, 4, 5, 6, 7 };
                // Indexes 1 and 3 have no prefab, so those inventory slots never get a button.
                GameObject[] prefabs = { rover, null, astronaut, null, methaneExtractor, miner, dozer, forklift };
                int b = 0;
                // b counts only the buttons actually drawn, so they pack into rows of three 100
                // pixels apart with no gaps. Six buttons fill rows y and y + 28, above the refuel
                // row at y + 60.
                for (int i = 0; i < 8; i++)
                    if (prefabs[i] != null && inv[i] > 0)
                    {
                        if (GUI.Button(new Rect(10 + (b % 3) * 100, y + (b / 3) * 28, 96, 26), names[i] + " (" + inv[i] + ")", whiteButton))
                            Unload(lander, things[i], prefabs[i]);
                        b++;
                    }
                // Refuel only sets currentButton to 1, and the rest is left to the scripts that
                // read it. Refuel now calls the lander directly.
                if (GUI.Button(new Rect(10, y + 60, 96, 26), "Refuel", whiteButton)) UnitManager.currentButton = 1;
                if (GUI.Button(new Rect(110, y + 60, 96, 26), "Refuel now", whiteButton)) lander.Refuel();
                // Launch is a coroutine, so it runs on the lander's own MonoBehaviour and outlives
                // this frame.
                if (GUI.Button(new Rect(210, y + 60, 96, 26), "Launch", whiteButton)) lander.StartCoroutine(lander.Launch());
            }
            else if (UnitManager.uType == 27)
            {
                dozer d = unit.GetComponentInChildren<dozer>();
                if (GUI.Button(new Rect(10, y, 96, 26), "Move", whiteButton)) WaitForPoint(1, 2);
                // The label shows "Drive" when GetDriveMode returns 1 and "Bulldoze" for any other
                // value. Clicking it calls ChangeDriveMode.
                if (GUI.Button(new Rect(110, y, 96, 26), d.GetDriveMode() == 1 ? "Drive" : "Bulldoze", whiteButton)) d.ChangeDriveMode();
            }
            else if (UnitManager.uType == 2 || UnitManager.uType == 23 || UnitManager.uType == 36)
            {
                // Rovers (type 2), miners (23) and forklifts (36) share Move, which is labelled
                // Explore for rovers. Only rovers get the Spectrometer button.
                if (GUI.Button(new Rect(10, y, 96, 26), UnitManager.uType == 2 ? "Explore" : "Move", whiteButton)) WaitForPoint(1, 2);
                if (UnitManager.uType == 2 && GUI.Button(new Rect(110, y, 96, 26), "Spectrometer", whiteButton)) graphWindow = 1;
            }
            else if (UnitManager.uType == 15 || UnitManager.uType == 16 || UnitManager.uType == 41 || UnitManager.uType == 45)
            {
                // These four hall types use bld_hall on their root object.
                bld_hall hall = unit.GetComponent<bld_hall>();
                int b = 0;
                // A negative GetDoor value means that side has no door and no button. The
                // remaining doors pack 75 pixels apart.
                for (int i = 0; i < 4; i++)
                    if (hall.GetDoor(i) >= 0)
                    {
                        // A door whose value is 2 offers "Open", and any other value offers
                        // "Shut". Either click calls OpenDoor.
                        if (GUI.Button(new Rect(10 + b * 75, y, 72, 26), (hall.GetDoor(i) == 2 ? "Open " : "Shut ") + hall.DoorName(i), whiteButton))
                            hall.OpenDoor(i);
                        b++;
                    }
            }
            else if (UnitManager.uType == 29)
            {
                printer pr = unit.GetComponentInChildren<printer>();
                // Progress is cut down to a whole percentage for the label.
                GUI.Label(new Rect(10, y - 40, 300, 36), "3D PRINTER  Queue: " + pr.GetQueue() + "  Progress: " + (int)pr.GetProgress() + "%", text);
                if (GUI.Button(new Rect(10, y, 96, 26), "Print", whiteButton)) pr.Print();
                if (GUI.Button(new Rect(110, y, 96, 26), "Autofill " + (pr.GetAutofill() == 1 ? "on" : "off"), whiteButton)) pr.SetAutofill();
                if (GUI.Button(new Rect(210, y, 96, 26), "Cancel", whiteButton)) pr.Kill();
            }
            else if (UnitManager.uType == 42)
            {
                bld_mine mine = unit.GetComponentInChildren<bld_mine>();
                GUI.Label(new Rect(10, y - 40, 300, 36), "MINE  Rate: " + mine.GetRate(), text);
                if (GUI.Button(new Rect(10, y, 96, 26), "Rate -", whiteButton)) mine.DecreaseRate();
                if (GUI.Button(new Rect(110, y, 96, 26), "Rate +", whiteButton)) mine.IncreaseRate();
            }
            else if (UnitManager.uType == 33)
            {
                if (GUI.Button(new Rect(10, y, 96, 26), "Microflora", whiteButton))
                {
                    // Opening the microflora window also sends it back to its first screen.
                    bacWindow = 1;
                    currentScreen = 0;
                }
            }
        }

        // The notice of the rule that a build button breaks, or 0: one launchpad (33), a geology lab before a 3D printer or
        // a geothermal plant (34), a biology lab before a farm (35), both labs and more than 36 people before a terraformer (38).
        public virtual int BuildRule(int button)
        {
            // LaunchpadX above 0 is taken to mean a launchpad already stands.
            if (button == 8 && UnitManager.LaunchpadX > 0) return 33;
            if ((button == 14 || button == 15) && !Built(typeof(bld_geolab))) return 34;
            if (button == 18 && !Built(typeof(bld_biolab))) return 35;
            if (button == 20 && (!Built(typeof(bld_biolab)) || !Built(typeof(bld_geolab)) || UnitManager.resPop <= 36)) return 38;
            return 0;
        }

        // Whether the colony has a building with this script (templates stand at x <= 0).
        public virtual bool Built(System.Type script)
        {
            // FindObjectsOfType returns only active objects. Any one of them with its root at x >
            // 0 is enough to return true.
            foreach (Component c in FindObjectsOfType(script))
                if (c.transform.root.position.x > 0) return true;
            return false;
        }

        // Posts one of GetNewsText's notices, as the scripts post news.
        public virtual void PostNotice(int code)
        {
            // Uses the same mailbox as the other scripts. Update takes it in on the next frame,
            // shows the ticker and decides from the code whether the notice joins the list.
            numNews = 1;
            // newsPos is cleared as part of posting a notice.
            newsPos = 0;
            newsText = GetNewsText(code);
            newsCode = code;
        }

        // A command that waits for a point on the ground, as the astronaut's keys m, r and t start it.
        public virtual void WaitForPoint(int button, int cursorType)
        {
            UnitManager.currentButton = button;
            // Only x is reset to 0, keeping y and z, so the point of an earlier click is not still
            // in currentButtonLoc when the new command starts. RaycastHit is a struct, so its
            // point is written back through the static field.
            UnitManager.currentButtonLoc.point = new Vector3(0, UnitManager.currentButtonLoc.point.y, UnitManager.currentButtonLoc.point.z);
            cursor = cursorType;
            Camera.main.GetComponent<soundManager>().playSound(1001);
        }

        // Drops the waiting blueprint, as mouseGrid does when the astronaut is no longer selected.
        public virtual void CancelBlueprint()
        {
            // Sets currentButton and the cursor hint to 0, which also plays the click sound.
            WaitForPoint(0, 0);
            helperGUI = 0;
            submenu = 0;
            // With the flag cleared, the next frame shows the full HUD as soon as placeObj is 0,
            // without waiting an extra frame.
            blueprintWaited = false;
            GetComponent<mouseGrid>().SetGrid();
        }

        // Unloads one unit of the lander's cargo beside it, as a new unit of the colony.
        public virtual void Unload(bld_lander lander, int thing, GameObject prefab)
        {
            // The cargo is taken off the lander's inventory before the unit appears.
            lander.SubInv(thing);
            Vector3 p = lander.transform.position;
            // the methane extractor goes down at the lander's foot, within the reach (sqrt 3) that Launch takes back with the lander
            Vector3 spot = thing == 4 ? new Vector3(p.x, 0, p.z - 1.7f) : FreeSpot(p);
            // Only the methane extractor sets newUnitX and newUnitY, to the spot's x and 0.
            if (thing == 4)
            {
                levelGen.newUnitX = spot.x;
                levelGen.newUnitY = 0;
            }
            // All other cargo goes to FreeSpot's cell centre at ground height, with no rotation.
            GameObject unit = Instantiate(prefab, spot, Quaternion.identity);
            // numRovers is raised first and then used as the slot, so units occupy indexes 1 to
            // numRovers. UnitList walks the same range.
            UnitManager.numRovers += 1;
            levelGen.levelUnits[UnitManager.numRovers] = unit;
            // DontRequireReceiver lets prefabs without SetID or SetGender take the messages
            // without an error.
            unit.BroadcastMessage("SetID", UnitManager.numRovers, SendMessageOptions.DontRequireReceiver);
            unit.BroadcastMessage("SetGender", null, SendMessageOptions.DontRequireReceiver);
            Camera.main.GetComponent<soundManager>().playSound(1001);
        }

        // The nearest free, walkable cell around the lander.
        public virtual Vector3 FreeSpot(Vector3 p)
        {
            // Searches square rings of radius 3 to 9 around the lander and returns the first cell
            // that passes every test. Within a ring, cells are tried with dx rising and then dz
            // rising.
            for (int r = 3; r < 10; r++)
                for (int dx = -r; dx <= r; dx++)
                    for (int dz = -r; dz <= r; dz++)
                    {
                        // The cast cuts the lander's position toward zero. For example, a lander
                        // at (50.3, 40.8) starts from cell (50, 40), and the first candidate is
                        // (47, 37), returned as (47.5, 0, 37.5) if free.
                        int x = (int)p.x + dx, z = (int)p.z + dz;
                        // A cell must lie on the ring, lie inside 1 to 99 on both axes, have
                        // levelArr 0, have a walkable nearest A* node, and have no layer 9
                        // collider within 0.6 of its centre.
                        if (Mathf.Max(Mathf.Abs(dx), Mathf.Abs(dz)) == r && x > 0 && z > 0 && x < 100 && z < 100 && levelGen.levelArr[x][z] == 0
                            && AstarPath.active.GetNearest(new Vector3(x + 0.5f, 0, z + 0.5f)).node.walkable
                            && !Physics.CheckSphere(new Vector3(x + 0.5f, 0.5f, z + 0.5f), 0.6f, 1 << 9))
                            return new Vector3(x + 0.5f, 0, z + 0.5f);
                    }
            // If every ring fails, the unit goes 3 units along x from the lander without any
            // checks.
            return new Vector3(p.x + 3, 0, p.z);
        }

        // The colony's units, each a button with its icon that selects it.
        public virtual void UnitList()
        {
            int n = 0;
            // Lists at most 18 units, walking the slots Unload fills and stopping at the end of
            // the array.
            for (int i = 1; i <= UnitManager.numRovers && i < levelGen.levelUnits.Length && n < 18; i++)
            {
                GameObject u = levelGen.levelUnits[i];
                // Empty slots and objects without genericUnit are skipped without using a row.
                if (u == null || u.GetComponent<genericUnit>() == null) continue;
                int typ = u.GetComponent<genericUnit>().getType();
                // Types without an icon get no button, so n counts only the buttons actually
                // drawn.
                Texture2D icon = GetControlType(typ) as Texture2D;
                if (icon == null) continue;
                // The icons stack down the right edge, 38 pixels apart from y = 220. A click
                // passes the slot index and type to SelectUnit.
                if (GUI.Button(new Rect(Screen.width - 50, 220 + 38 * n, 36, 36), icon)) SelectUnit(i, typ);
                n++;
            }
        }

        // The resource history graph.
        public virtual void MakeResWindow(int windowID)
        {
            GUI.Label(new Rect(10, 5, 260, 20), "Water, population, power, methane, food (last 60)");
            // DrawLine is handed the window's current rect on every call, so the lines it draws
            // can follow the window when it is dragged.
            GetComponent<DrawLine>().SetPos(resWindowRect);
            if (GUI.Button(new Rect(90, 170, 100, 24), "Close", whiteButton)) resWindow = 0;
            GUI.DragWindow(new Rect(0, 0, 600, 32));
        }

        // Leaves Mars for the rocket screen (M or Esc, or the menu button).
        public virtual void GoMenu()
        {
            // The colony is saved before the scene changes, because loading MainMenu unloads every
            // object of this scene.
            levelGen.SaveColony();
            Application.LoadLevel("MainMenu");
        }
    }
