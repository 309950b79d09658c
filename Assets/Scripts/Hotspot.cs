/*
 * Holds per-hotspot flags for which ring menu actions to show, plus an item index. BuildRingMenu
 * copies them into a RingMenu, and the Change methods update them between builds.
 */
using UnityEngine;

public class Hotspot : MonoBehaviour
{
		/// <summary>
		/// Only LookAt starts true; the other flags default to false.
		/// </summary>
		public bool TimeTravel,Use
				,Pickup,TalkTo,WalkTo,QuitMG,LookAt=true;
		public int useItem=-1;

		// Use this for initialization
		void Start ()
		{
		}
	
	/// <summary>
	/// The ring gets the values as they are at this call, so later Change calls show only on the
	/// next build.
	/// </summary>
	public void BuildRingMenu(RingMenu ring)
	{		ring.showLook=LookAt;		
		ring.showTimeTravel=TimeTravel;		
		ring.showUse=Use;		
		ring.showPickup=Pickup;
		ring.showTalk=TalkTo;
		ring.showWalkTo=WalkTo;		
		ring.showQuitMG=QuitMG;
		ring.showItem=useItem;
	}
		public void ChangeLookAt(bool state)
		{		LookAt=state;
		}
		public void ChangeTimeTravel(bool state)
		{		TimeTravel=state;
		}
		public void ChangeItem(int toIndex)
		{		useItem=toIndex;
		}
		public void ChangeUse(bool state)
		{		Use=state;
		}
		public void ChangePickup(bool state)
		{		Pickup=state;
		}
		public void ChangeTalkTo(bool state)
		{		TalkTo=state;
		}
		public void ChangeWalkTo(bool state)
		{		WalkTo=state;
		}
}
