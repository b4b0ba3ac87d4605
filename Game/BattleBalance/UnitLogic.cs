namespace BattleBalance
{
	/// <summary>
	/// How a unit decides when it is idle or between steps. The base one fights what is in range and
	/// otherwise keeps moving.
	/// </summary>
	public class UnitLogic
	{
		protected BattleLogicalSoldier logicalSoldier_;

		public void setup(BattleLogicalSoldier soldier)
		{
			logicalSoldier_ = soldier;
			clear();
		}

		protected virtual void clear()
		{
		}

		public virtual bool doIdling()
		{
			logicalSoldier_.setStateManeuvering();
			return true;
		}

		/// <summary>
		/// A unit its AI drives decides nothing here.
		/// </summary>
		public virtual bool doManeuveringInterval()
		{
			if (logicalSoldier_.isValidAi())
			{
				return false;
			}
			commonManeuveringInterval();
			return true;
		}

		/// <summary>
		/// Attacks the nearest opponent in range, else takes the next step.
		/// </summary>
		public void commonManeuveringInterval()
		{
			int target = logicalSoldier_.searchTargetEnemy();
			if (target != -1)
			{
				logicalSoldier_.setStateMainAttack(target);
			}
			else
			{
				logicalSoldier_.setStateManeuveringMoving();
			}
		}

		public virtual bool doManeuveringMoving()
		{
			return false;
		}
	}
}
