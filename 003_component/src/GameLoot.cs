/*
 * Spawns item drops at this object's position from a weighted pick among LootList entries.
 * Generate builds a candidate list and removes loot sets whose corrupted data cannot occur. If
 * nothing remains, it falls back to a resource loot. It then picks one entry at random and
 * instantiates each drop's asset Count times, giving each GameItem a random upward launch.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameLoot : OmniverseEntity
{
	public List<LootData> LootList;
	//-----------------------------------------------//
	#region Main_Loot_Generation
	public void Generate()
	{
		LootData currentLoot = null;
		List<LootData> availableLoots = new List<LootData>();
		// Without the application chain the candidate list stays empty, so only the fallback can
		// drop.
		if (application && application.Controller && application.Controller.Game)
		{
			// BetterLoot keeps just the entry with the highest Chance, and a tie keeps the first
			// one.
			if (application.Controller.Game.BetterLoot)
			{
				//Create the list with the highest available drops
				for (int i = 0; i < LootList.Count; i++)
				{
					if (LootList[i] != null)
					{
						//Select only the highest chance drop
						if (currentLoot == null || currentLoot.Chance < LootList[i].Chance)
						{
							currentLoot = LootList[i];
						}
					}
					else
						Debug.LogWarning("Error LOOT nao configurado!");
				}
				availableLoots.Add(currentLoot);
			}
			else
			{
				//Create the list with the available drops, a 1% value is worth a single list entry
				for (int i = 0; i < LootList.Count; i++)
				{
					if (LootList[i] != null)
					{
						currentLoot = LootList[i];
						// Chance is a fraction: 0.25 adds 25 copies, so the odds follow Chance. An
						// entry below 0.01 gets no copies and is never picked.
						int x = Mathf.FloorToInt(currentLoot.Chance * 100);
						for (int a = 0; a < x; a++)
						{
							availableLoots.Add(currentLoot);
						}
					}
					else
						Debug.LogWarning("Error LOOT nao configurado!");
				}
			}
		}
		ExcludeImpossibleCorruptedDatas(availableLoots);
		if (availableLoots.Count <= 0){ availableLoots.Add(Resources.Load("special_fallback_loot", typeof(LootData)) as LootData); }
		//Now select from the remaining for each entry
		int rand = Random.Range(0, availableLoots.Count);
		currentLoot = availableLoots[rand];
		for (int i = 0; i < currentLoot.DropList.Count; i++)
		{
			LootData.Drop drop = currentLoot.DropList[i];
			for (int n = 0; n < drop.Count; n++)
			{
				GameObject instanceObj = Instantiate(drop.Asset) as GameObject;
				if (application != null)
				{
					instanceObj.transform.parent = application.Game.Item.transform;
				}
				instanceObj.transform.position = transform.position;
				GameItem item = instanceObj.GetComponent<GameItem>();
				if(item == null)
				{
					continue;
				}
				item.Direction = transform.up;
				// Up plus random forward and right offsets, rescaled to a length between 3 and 5.
				// GameItem.Start later applies this as an impulse.
				item.Direction += transform.forward * Random.Range(-1f, 1f);
				item.Direction += transform.right * Random.Range(-1f, 1f);
				item.Direction = item.Direction.normalized * Random.Range(3f, 5f);
			}
		}
	}

	private void ExcludeImpossibleCorruptedDatas(List<LootData> p_currentLoot)
	{
		CorruptedDataItem tempData = null;
		foreach(LootData l in LootList)
		{
			var data = l;
			if (data == null)
				Debug.LogWarning("Error LOOT nao populado!");
			else
			{
               
				foreach (var drop in data.DropList)
                {

                    tempData = drop.Asset.GetComponent<CorruptedDataItem>();
					if (tempData == null)
						continue;
					if (!tempData.IsPossible())
                    {
						// Removes every copy of this loot set once any of its corrupted data drops
						// reports it impossible.
						p_currentLoot.RemoveAll((LootData obj) => { return obj.Equals(data); });
						break;
                    }
                }
			}
		} 
	}
	#endregion
}
