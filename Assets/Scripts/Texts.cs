/*
 * Runs the reactions to the two hotspots of Scene64 and the follow-up after a page cutscene.
 * Scene64Texts picks a branch from the hotspot's name, the action and the IsDead value. The Sarah
 * branches speak lines, play the time-travel effect, reset a fixed set of values and scenes, then
 * move to Page4 and Scene41. The Danny "use" branch ends on Page7 with music and a credits camera
 * animation. OnCutscene runs a page-specific cutscene chosen by the scene's parent name, then
 * tidies up the speech bubble and buttons.
 */
using UnityEngine;
using System.Collections;

public partial class Texts : MonoBehaviour
{
	/// <summary>
	/// Any name, action or IsDead value that no branch matches falls through, so the coroutine ends
	/// at once without doing anything.
	/// </summary>
	public IEnumerator Scene64Texts(GameObject hit, string action)
	{
		if (hit.transform.name== "Hotspot_64_Eyes")
		{
			if (action == "look")
			{
				if (c.GetValue("IsDead")==(int)DeadStates.SARAH)
				{
					// Only progress below 1100 starts the jump on "look"; at 1100 or above, for
					// example exactly 1100, Ben only speaks the five lines in the else branch.
					if(c.GetValue("progress")<1100)
					{
						c.BeginCutscene("TimeTravel_Sarah");
						yield return StartCoroutine(c.Says("#texts0_23305 Ihr Augen sind ja offen!", "Ben",""));
						// GameObject.Find returns the first active object with this name, so the
						// eyes hotspot must be active here; "use" is switched off and "time"
						// switched on.
						c.ChangeManipulation(GameObject.Find("Hotspot_64_Eyes"),"use",false);
						c.ChangeManipulation(GameObject.Find("Hotspot_64_Eyes"),"time",true);
						yield return StartCoroutine(c.Says("#texts0_23325 Was zum...?", "Ben",""));
						
						// Time Travel
						yield return StartCoroutine(c.TimeTravelEffect(true, hit.transform.parent.GetComponent<Scene>().spotTimeTravel));
						
						c.SetValue("IsDead",0);
						c.EraseCalendarEntry(4, true);
						c.EraseCalendarEntry(5, true);
						c.SetValue("progTV", 0);
						c.SetValue("SarahAtHome", 1);
						c.SetValue("playedCutscene41a", 0);
						c.SetValue("HouseTVOn", 1);
						c.SetValue("CoffinOpened", 0);
												
						// Scene63 and Scene64 are switched off before the page change, while
						// Scene42 is switched off only after TransitPage has finished.
						c.DeactivateScene("Scene63");
						c.DeactivateScene("Scene64");
						
						// The page name comes from the hotspot's grandparent, so the hotspot must
						// sit under a scene object that sits under a page object.
						yield return StartCoroutine(c.TransitPage(hit.transform.parent.parent.name, "Page4"));
						
						c.DeactivateScene("Scene42");
						
						yield return StartCoroutine(c.Transit(GameObject.Find("Scene41"),true));
					}
					else
					{
						yield return StartCoroutine(c.Says("#texts0_23410 Sarah, was geschieht nur mit mir?","Ben","talking to Sarah's corpse"));
						yield return StartCoroutine(c.Says("#texts0_23415 Was ist das für eine Gabe, die mir diese Zeitsprünge ermöglicht?","Ben","talking to Sarah's corpse"));
						yield return StartCoroutine(c.Says("#texts0_23420 Konnte ich das schon immer? Keine Ahnung.","Ben","talking to Sarah's corpse"));
						yield return StartCoroutine(c.Says("#texts0_23425 Vor dir habe ich noch niemals einem toten Menschen in die Augen gesehen.","Ben","talking to Sarah's corpse"));
						yield return StartCoroutine(c.Says("#texts0_23430 Gut möglich, dass diese Fähigkeit - oder wie auch immer man das nennen will - schon mein ganzes Leben lang in mir steckt.","Ben","talking to Sarah's corpse"));	
					}
				}
				else if (c.GetValue("IsDead")==(int)DeadStates.DANNY)
				{
					yield return StartCoroutine(c.Says("#texts0_23455 Als würde Danny nur schlafen.", "Ben",""));
				}
			}
			else if (action == "use")
			{
				if (c.GetValue("IsDead")==(int)DeadStates.SARAH)
				{
					c.BeginCutscene("TimeTravel_Sarah");
					yield return StartCoroutine(c.Says("#texts0_23500 Bis gleich, Sarah...", "Ben",""));
					
					// The check is strictly greater, so progress 1701 sets houseSarahPlan while
					// 1700 leaves it unchanged.
					if(c.GetValue("progress")>1700)
						c.SetValue("houseSarahPlan",1);
					
					// Time Travel
					yield return StartCoroutine(c.TimeTravelEffect(true, hit.transform.parent.GetComponent<Scene>().spotTimeTravel));
					
					// Each item is checked on its own, and LooseItem is started without being
					// awaited, so the removals overlap with the steps that follow.
					if(c.HasItem("Rag")) 	StartCoroutine(c.LooseItem(hit.transform.parent.gameObject, "Rag", true));
					if(c.HasItem("Carkeys")) 	StartCoroutine(c.LooseItem(hit.transform.parent.gameObject, "Carkeys", true));
					if(c.HasItem("Glue")) 	StartCoroutine(c.LooseItem(hit.transform.parent.gameObject, "Glue", true));
					if(c.HasItem("RepairKit")) 	StartCoroutine(c.LooseItem(hit.transform.parent.gameObject, "RepairKit", true));

					c.SetValue("RepairKitTaken",0);
					
					c.SetValue("IsDead",0);
					c.EraseCalendarEntry(4, true);
					c.EraseCalendarEntry(5, true);
					c.SetValue("progTV", 0);
					c.SetValue("SarahAtHome", 1);
					c.SetValue("playedCutscene41a", 0);
					c.SetValue("HouseTVOn", 1);
					c.SetValue("CoffinOpened", 0);
								
					c.DeactivateScene("Scene63");
					c.DeactivateScene("Scene64");
					
					yield return StartCoroutine(c.TransitPage(hit.transform.parent.parent.name,"Page4"));
					
					c.DeactivateScene("Scene42");
					
					
					yield return StartCoroutine(c.Transit(GameObject.Find("Scene41"),true));
				}
				else if (c.GetValue("IsDead")==(int)DeadStates.DANNY)
				{
					c.BeginCutscene("TheEnd");
					
					// While FirstTimeDannysCorpse is not 1, Ben says his line and waits half a
					// second, and both flags are then set, so later uses skip that line.
					if(c.GetValue("FirstTimeDannysCorpse")!=1)
					{
						yield return StartCoroutine(c.Says("#texts0_23625 Gleich bist du nie gestorben, Danny...", "Ben",""));
						yield return new WaitForSeconds (0.5f);
						
						c.SetValue("FirstTimeDannysCorpse",1);
						c.SetValue("PlayCutsceneDannyTT64a",1);		
					}
			
					c.SetDynamicObject(hit.transform.parent.gameObject,"Dannys_Eyes",true,false);
					
					// Time Travel
					yield return StartCoroutine(c.TimeTravelEffect(true, hit.transform.parent.GetComponent<Scene>().spotTimeTravel));
					
					// Unlike the Sarah reset, this one leaves SarahAtHome, playedCutscene41a and
					// HouseTVOn alone and clears GraffitiDemolition instead.
					c.SetValue("IsDead",0);
					c.EraseCalendarEntry(4, true);
					c.EraseCalendarEntry(5, true);
					c.SetValue("progTV", 0);
					c.SetValue("CoffinOpened", 0);
							
					c.SetValue("GraffitiDemolition", 0);
					
					if(c.HasItem("Rag")) 	StartCoroutine(c.LooseItem(hit.transform.parent.gameObject, "Rag", true));
					if(c.HasItem("Carkeys")) 	StartCoroutine(c.LooseItem(hit.transform.parent.gameObject, "Carkeys", true));
					if(c.HasItem("Glue")) 	StartCoroutine(c.LooseItem(hit.transform.parent.gameObject, "Glue", true));
					if(c.HasItem("RepairKit")) 	StartCoroutine(c.LooseItem(hit.transform.parent.gameObject, "RepairKit", true));
						
					c.SetValue("RepairKitTaken",0);				
									
					yield return StartCoroutine(c.TransitPage(hit.transform.parent.parent.name,"Page7"));
					
					yield return new WaitForSeconds(0.5f);
					// The music is started with the object found by this name, half a second after
					// the Page7 transition.
					sound.PlayMusic(GameObject.Find("Hotspot_0_DemoLink")); // start music
					
					// The effect is called with false here, after the page change, where the
					// earlier calls pass true.
					yield return StartCoroutine(c.TimeTravelEffect(false, hit.transform.parent.GetComponent<Scene>().spotTimeTravel));
					
					Camera.main.transform.parent.animation.Play("Camera_Credits");
					// Yielding null waits one frame per check, so the loop ends on the first frame
					// the credits animation is no longer playing.
					while (Camera.main.transform.parent.animation.isPlaying)
					{
						yield return null;
					}
					
					c.panel.currentPage = "Page7";
					c.inFinalCutscene = false;
					c.EndCutscene("TheEnd");
				}
			}
		}
		else if (hit.transform.name== "Hotspot_64_Corpse")
		{
			if (action == "look")
			{
				if (c.GetValue("IsDead")==(int)DeadStates.SARAH){
					yield return StartCoroutine(c.Says("#texts0_23725 Ich liebe dich so sehr...", "Ben",""));
				}
				else if (c.GetValue("IsDead")==(int)DeadStates.DANNY)
				{
					yield return StartCoroutine(c.Says("#texts0_23765 Sarah hat ihm seinen Lieblingstiger mit in den Sarg gelegt.", "Ben",""));
				}
			}
		}
	}
	
	public IEnumerator OnCutscene(GameObject scene)
	{
		if(scene.transform.parent.name=="Page1") {}
		else if(scene.transform.parent.name=="Page2") {}
		else if(scene.transform.parent.name=="Page3") {}
		else if(scene.transform.parent.name=="Page4") 
		{
			// ClipTime is set before the page cutscene runs: 214 for Page4 and 510 for Page6.
			c.SetValue("ClipTime",214);
			
			yield return StartCoroutine(Page4Cutscene(scene));
		}
		else if(scene.transform.parent.name=="Page5") {}
		else if(scene.transform.parent.name=="Page6") 
		{
			c.SetValue("ClipTime",510);
			
			yield return StartCoroutine(Page6Cutscene(scene));
		}
		// This runs for every page, including the ones whose branches are empty.
		c.ClearBubblePos();
		// Buttons come back only when the menu/inventory button is absent and no cutscene is still
		// running.
		if (!c.guiControl.menuInvButtonThere && !c.inCutscene) 
			c.guiControl.ActivateButtons(true, false);
	}
}
