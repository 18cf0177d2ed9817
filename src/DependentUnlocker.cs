using UnityEngine;
using System.Collections;

/// <summary>
/// Boss group that is shown until its boss dies. Its unlock group is shown after that, until the
/// given clan is also killed.
/// </summary>
[System.Serializable]
public class DependentBossObject
{
	public Constants.EnemyBossType myBossType;
	public GameObject myGroup;
	public bl_MiniMapItem myMapItem;

	//main group is ENABLED once the following enemy clan is killed
	public int unlockEnemyClanNumber;
	public GameObject unlockGroup;
	public bl_MiniMapItem unlockMapItem;
}

[System.Serializable]
public class SuperBossData
{
	public GameObject mainGroup;
	public bl_MiniMapItem mapItem;

	//if an enemy with this type was killed, do not enable the group
	public Constants.EnemyBossType dependentType;
}

/// <summary>
/// Clan group that is shown until the clan dies. After that, each super-boss group is shown unless
/// its own type was already killed.
/// </summary>
[System.Serializable]
public class DependentEnemyClanObject
{	
	public int myClanNumber;
	public GameObject myGroup;
	public bl_MiniMapItem myMapItem; 

	//main group is ENABLED once the following boss is killed
	public SuperBossData[] superBossData;
}

/// <summary>
/// Sets each dependent group and map item at load from the kill state in Controller, then on each
/// kill unlocks the next group after a delay.
/// </summary>
public class DependentUnlocker : MonoBehaviour {

	public DependentBossObject[] dependentBossItems;
	public DependentEnemyClanObject[] dependentEnemyClanItems;
	
	public float scheduleTimeInMinutes = 10f;

	void Start() {
		// Runs a quarter second after Start rather than in it, so the states are set after other
		// Start methods in the scene have run.
		Invoke ("UpdateStartingStates", 0.25f);
	}

	void OnDestroy()
	{
		// Pending unlock timers are dropped with this object, so a group whose delay has not run
		// out stays locked until the next load sets it from kill state.
		StopAllCoroutines ();
	}

	void EnableItems(GameObject mainGroup, bl_MiniMapItem mapItem, bool enable)
	{
		mainGroup.SetActive (enable);
		mapItem.enabled = enable;
	}

	//---------------------------------------------------------------------------
	IEnumerator ScheduleUnlocking(GameObject mainGroup, bl_MiniMapItem mapItem)
	{
		// The delay is given in minutes, so the default of 10 waits 600 seconds.
		yield return new WaitForSeconds (scheduleTimeInMinutes * 60f);
		EnableItems (mainGroup, mapItem, true);
	}

	//---------------------------------------------------------------------------
	void UpdateStartingStates()
	{
		// Clans are handled before bosses. If a clan's group is also the unlock group of a boss
		// item, the boss loop below sets it last.
		for (int i = 0; i < dependentEnemyClanItems.Length; i++) {
			DependentEnemyClanObject obj = dependentEnemyClanItems[i];
			bool groupActive = false;
			
			//check if enemy clan is killed and we need to end a timer to enable items
			if (Controller.IsEnemyClanKilled (obj.myClanNumber)) {
				
				//clan already killed, disable own items
				groupActive = false;

				//now let's check all the super-bosses
				for (int j = 0; j < obj.superBossData.Length; j++) {
					
					bool enable = true;
					if (Controller.IsSuperBossKilled(obj.superBossData[j].dependentType))
					{
						//don't enable super boss as this super-boss was already killed!
						enable = false;
					}
					
					EnableItems(obj.superBossData[j].mainGroup, obj.superBossData[j].mapItem, enable);
				}
			}
			else {
				//clan is not killed, enable clan group
				groupActive = true;

				//clan is not killed, need to disable super-bosses
				for (int j = 0; j < obj.superBossData.Length; j++) {
					
					//clan not killed, all super-bosses are disabled!
					EnableItems(obj.superBossData[j].mainGroup, obj.superBossData[j].mapItem, false);
				}
			}

			//finally enable self group (from above step)
			EnableItems(obj.myGroup, obj.myMapItem, groupActive);
		}

		// A killed boss opens its unlock group at load, unless that unlock clan is also dead, in
		// which case both groups stay hidden.
		for (int i = 0; i < dependentBossItems.Length; i++) 
		{
			DependentBossObject obj = dependentBossItems[i];
			bool groupActive = false;
			bool unlockGroupActive = false;

			//if my boss is not killed, enable me!
			if (Controller.IsBossKilled (obj.myBossType)) {
					
				//my boss was killed, enable the activator group !!

				unlockGroupActive = true; //enable the activator group 
				if (Controller.IsEnemyClanKilled(obj.unlockEnemyClanNumber))
				{
					//enemy clan is already killed, no sense to activate the group!

					unlockGroupActive = false; //disable the activator group 
				}
				
				groupActive = false; //disable myself
			}
			else {
				//my current boss is not yet killed , so enable myself
				groupActive = true; 

				//following items are disabled (activated only when this boss gets killed)
				unlockGroupActive = false; 
			}

			EnableItems(obj.myGroup, obj.myMapItem, groupActive);
			EnableItems(obj.unlockGroup, obj.unlockMapItem, unlockGroupActive);
		}
	}

	//---------------------------------------------------------------------------
	public void UnlockBossItem(Constants.EnemyBossType bossType)
	{
		//find item connected with this boss type and unlock corresponding group
		for (int i = 0; i < dependentBossItems.Length; i++) {
			DependentBossObject obj = dependentBossItems[i];

			if (obj.myBossType == bossType) {
				// Only the first item with this boss type is unlocked, because of the break. A
				// later item with the same type is never scheduled.
				StartCoroutine (ScheduleUnlocking (obj.unlockGroup, obj.unlockMapItem));
				break;
			}
		}
	}

	//---------------------------------------------------------------------------
	public void UnlockEnemyClanItem(int clanNumber)
	{
		//find item connected with this enemy clan type and unlock corresponding group
		for (int i = 0; i < dependentEnemyClanItems.Length; i++) {
			DependentEnemyClanObject obj = dependentEnemyClanItems[i];
			
			if (obj.myClanNumber == clanNumber) {
				// All super-bosses of the clan are scheduled together, each with the full delay.
				// Whether that boss was already killed is checked only at load, not here.
				for (int j = 0; j < obj.superBossData.Length; j++)
				{
					StartCoroutine (ScheduleUnlocking (obj.superBossData[j].mainGroup, obj.superBossData[j].mapItem));
				}
				break;
			}
		}
	}
}
