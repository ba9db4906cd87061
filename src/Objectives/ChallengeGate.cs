/*
 * A challenge race gate whose payout is looked up for the current level and race group.
 */
namespace Objectives
{
public class ChallengeGate : GateObjective
{
	public UILabel moneyValueLabel;

	public int GetMoney()
	{
		return UpdateManager.Instance.GetChallengeMoneyValue(LevelManager.Instance.currentLevelIndex,GroupID);
	}

	public void SetMoneyValueLabel()
	{
		// N00 gives a whole number with group separators.
		moneyValueLabel.text=string.Format("{0:N00}",GetMoney());
	}
}
}
