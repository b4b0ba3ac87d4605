using System.Collections.Generic;

/// <summary>
/// What a battle is started with: each player's deck (a tank and its soldiers), the stage and the
/// stage start reply.
/// </summary>
public class BattleExecParam
{
	public class DeckInfo
	{
		public string tankBaseId = string.Empty;
		public List<string> soldierIds = new List<string>();
	}

	public class PlayerParam
	{
		public DeckInfo deckInfo = new DeckInfo();

		/// <summary>
		/// The soldier in deck slot index, or "" for an empty slot.
		/// </summary>
		public string getSoldierId(int index)
		{
			return index < deckInfo.soldierIds.Count ? deckInfo.soldierIds[index] : string.Empty;
		}
	}

	public PlayerParam[] playerParams = new PlayerParam[] { new PlayerParam() };

	/// <summary>
	/// The stage whose enemies (Enemy table rows with this stage) are spawned, or in a raid its boss (a Raid_Enemy row).
	/// </summary>
	public string stageId = string.Empty;

	public WebApi.Decoder.Quest.StartStageSingle.ResultType SingleStartStageResult;

	/// <summary>
	/// The reply to the last raid battle's end.
	/// </summary>
	public WebApi.Decoder.CommonRaidResultType RaidResultInfo;
}
