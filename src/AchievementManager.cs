using UnityEngine;

/// <summary>
/// Unlocks the distance and money achievements from the figures StatisticsManager passes in. Each
/// goal has a trophy at the same index, shown once the figure reaches the goal; distances are in
/// miles.
/// </summary>
public class AchievementManager : MonoBehaviour 
{
	public GameObject achievementsPanel;
	
	public float[] truckDistanceGoals;
	public GameObject[] truckDistanceTrophies;
	
	public float[] overallDistanceGoals;
	public GameObject[] overallDistanceTrophies;
	
	public float[] moneyEarnedGoals;
	public GameObject[] moneyEarnedTrophies;
	
	static AchievementManager instance;
	public static AchievementManager Instance
	{
		get
		{
			if( instance == null )
				instance = FindObjectOfType(typeof(AchievementManager)) as AchievementManager;
			
			return instance;
		}
	}
	
	void Awake() 
	{
		instance = this;
	}
	
	public void ShowAchievements()
	{
		NGUITools.SetActive(achievementsPanel, true);
	}
	
	public void CheckTruckDistance( float miles )
	{
		Unlock(truckDistanceGoals, truckDistanceTrophies, miles);
	}
	
	public void CheckOverallDistance( float miles )
	{
		Unlock(overallDistanceGoals, overallDistanceTrophies, miles);
	}
	
	public void CheckMoneyEarned( int total )
	{
		Unlock(moneyEarnedGoals, moneyEarnedTrophies, total);
	}
	
	void Unlock( float[] goals, GameObject[] trophies, float amount )
	{
		for( int i=0; i < goals.Length; i++ )
		{
			if( amount >= goals[i] )
			{
				NGUITools.SetActive(trophies[i], true);
			}
		}
	}
}
