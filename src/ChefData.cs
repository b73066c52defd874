/*
 * Unlock thresholds and locked flag for one chef, filled by GameDataScript.
 */
using UnityEngine;

public class ChefData
{
	public int bestScoreToOpen;
	public int totalCakesToOpen;
	public bool isLocked;

	public ChefData(){
	}
}
