namespace Objectives
{
public class TimedGate : GateObjective
{
	public int laps=1;
	public UILabel parTimeLabel;
	public UILabel moneyValueLabel;

	public float ParTime
	{get{return UpdateManager.Instance.GetTimedParTimes(LevelManager.Instance.currentLevelIndex,GroupID);}}

	/// <summary>
	/// -1 while no time is saved. Only a time better than the saved one is kept.
	/// </summary>
	public float BestTime
	{
		get{return SaveManager.LoadTimedRaceBestTimes(LevelManager.Instance.currentLevel,GroupID);}
		set
		{
			if(BestTime<0||value<BestTime)
			{
				SaveManager.SaveTimedRaceBestTimes(LevelManager.Instance.currentLevel,GroupID,value);
			}
		}
	}

	/// <summary>
	/// A race pays only when the objective timer is under par time.
	/// </summary>
	public int GetMoney()
	{
		if(AnalyticsManager.Instance.objectiveTimer<ParTime)
		{
			return UpdateManager.Instance.GetTimedMoneyValue(LevelManager.Instance.currentLevelIndex,GroupID);
		}
		return 0;
	}

	public void SetParTimeLabel()
	{
		parTimeLabel.text=string.Format("{0:0.00}",ParTime);
	}

	public void SetMoneyValueLabel()
	{
		moneyValueLabel.text=string.Format("{0:N00}",UpdateManager.Instance.GetTimedMoneyValue(LevelManager.Instance.currentLevelIndex,GroupID));
	}
}
}
