/*
 * Builds the soldier library. setup walks the soldier table, keeps displayed first-phase soldiers,
 * marks the ones in the player's collection as owned, and sorts them by table index.
 * loadSodierDetailInfo fills one soldier's text, rarity, voice, love rank, evolution state and
 * event scripts, and starts loading its images. Wait stays true until the home asset manager
 * reports loading done; only then should getSoldierDetailInfo attach the sprites.
 * unloadSoldierDetailInfo and cleanup release the images and the list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Menu
{
	public class SoldierLibraryHandler
	{
		//--------------------------------------------------------------------------
		private const int FIRST_PHASE = 1;
		
		private string id_;
		private string evoId_;
		
		private List<SoldierInfo> soldierInfoList_;
		private SoldierDetailInfo detailInfo_;
		private bool wait_ = false;
		/// <summary>
		/// Counts owned entries in the list, so it never exceeds SoldierTypeMax.
		/// </summary>
		private int validCount_ = 0; // 進化前の所持兵士数
		//--------------------------------------------------------------------------
		public SoldierLibraryHandler()
		{
			
		}
		//--------------------------------------------------------------------------
		public bool Wait
		{
			get
			{
				// Follows the home asset manager's load state and is true while loading is
				// unfinished.
				return ! HomeAssetManager.Instance.loadFinish(false);
			}
		}
		
		public List<SoldierInfo> SoldierInfoList
		{
			get
			{
				return this.soldierInfoList_;
			}
		}
		
		public int CurrentSoldierTypeNum
		{
			get
			{
				return this.validCount_;
			}
		}
		
		public int SoldierTypeMax
		{
			get
			{
				// Needs setup first, because the list is null before setup and after cleanup.
				return soldierInfoList_.Count;
			}
		}
        //--------------------------------------------------------------------------
        public void setup()
		{
			soldierInfoList_ = new List<SoldierInfo>();
			Dictionary<string, int> collectionInfos = ServiceLocator<UserStatus>.Instance.getCollectionInfos;
			SoldierTableAccessor soldierTable = Singleton<SoldierTableAccessor>.Instance;
			
			this.validCount_ = 0;
			for(int index = 0; index < soldierTable.Count; ++index)
			{
				if (soldierTable.getIsDisplay(soldierTable.Keys[index]))
				{
					// Only phase-1 entries become list items, each carrying its evolution id, so
					// evolved forms are not listed on their own.
					int phase = (int)soldierTable.getPhase(soldierTable.Keys[index]);
					string evolutionId = soldierTable.getEvolutionId(soldierTable.Keys[index]);
					if(FIRST_PHASE == phase)
					{
						// A soldier counts as owned when its id is a key in the collection.
						bool isOwned = collectionInfos.ContainsKey(soldierTable.Keys[index]);
						
						SoldierInfo data;
						data.id = soldierTable.Keys[index];
						data.evoId = evolutionId;
						data.valid = isOwned;

						data.index = (int)soldierTable.getIndex(data.id);
						soldierInfoList_.Add(data);
						
						if(isOwned)
						{
							this.validCount_ ++;
						}
					}
				}
			}
			// Sorts ascending by table index; for example, indexes 7, 2 and 5 become 2, 5 and 7.
			soldierInfoList_.Sort((left, right) => {
				return left.index - right.index;
			});
		}
		
		public void cleanup()
		{
			HomeAssetManager.Instance.unloadSoldierAsset(true, false);
			soldierInfoList_ = null;
		}
		
		public void loadSodierDetailInfo(string id, string evoId)
		{
			this.id_ = id;
			this.evoId_ = evoId;
			
			SoldierTableAccessor soldierTable = Singleton<SoldierTableAccessor>.Instance;
			
			detailInfo_ = new SoldierDetailInfo();
			detailInfo_.soldierId = this.id_;
			detailInfo_.name = Singleton<MessageTableAccessor>.Instance.getMessage(soldierTable.getLongName(this.id_));
			detailInfo_.comment = Singleton<MessageTableAccessor>.Instance.getMessage(soldierTable.getLongDesc(this.id_));
			detailInfo_.rarity = Singleton<ItemTableAccessor>.Instance.getRare(this.id_);
			detailInfo_.voiceId = soldierTable.getVoice(this.id_);
			int bestLoveRankId = this.getBestLoveRank(this.id_);
			int bestLoveRankEvoId = this.getBestLoveRank(this.evoId_);
			// The higher of the two love ranks wins; for example, 3 for the base and 5 for the
			// evolved form gives 5.
			detailInfo_.bestLoveRank = (bestLoveRankId >= bestLoveRankEvoId) ? bestLoveRankId : bestLoveRankEvoId;
			detailInfo_.isHadEvolution = this.isHadEvolution(this.evoId_);

			List<string> events = soldierTable.getLoveEventScriptsEx(this.id_);
			// Only the first two event scripts are used, and missing ones leave the fields null.
			if(events.Count > 0)
			{
				detailInfo_.eventScript1 = events[0];
			}
			if(events.Count > 1)
			{
				detailInfo_.eventScript2 = events[1];
			}

			// The image load starts here, so sprites are read later in getSoldierDetailInfo, once
			// Wait is false.
			HomeAssetManager.Instance.loadHomeSoldierImage(id, !string.IsNullOrEmpty(evoId));
		}
		
		public SoldierDetailInfo getSoldierDetailInfo()
		{
			// フルアートとかバストアップはここでは情報の登録のみ
			bool isEvo = ! string.IsNullOrEmpty(this.evoId_);
			// Sprites are taken in order: base bust-up, base full, then evolved bust-up and full
			// when an evolution id was given. Missing slots become null.
			List<Sprite> spriteList = HomeAssetManager.Instance.getLoadAssetSoldierSprite(this.id_, isEvo);
			detailInfo_.baseArtBustup = (spriteList.Count > 0) ? spriteList[0] : null;
			detailInfo_.baseArtFull = (spriteList.Count > 1) ? spriteList[1] : null;
			if (isEvo)
			{
				detailInfo_.evoArtBustup = (spriteList.Count > 2) ? spriteList[2] : null;
				detailInfo_.evoArtFull = (spriteList.Count > 3) ? spriteList[3] : null;
			}
			
			return detailInfo_;
		}
		
		public void unloadSoldierDetailInfo()
		{
			HomeAssetManager.Instance.unusedSoliderAssetImage();
		}
		
		public int getBestLoveRank(string id)
		{
			Dictionary<string, int> collectionInfos = ServiceLocator<UserStatus>.Instance.getCollectionInfos;
			// For a soldier not in the collection, the rank is the first key of the affection
			// growth table if it parses as an int, otherwise 1.
			if(! collectionInfos.ContainsKey(id))
			{
				// ない場合は１
				int originRank = 0;
				string[] keys = DeckManager.Instance.SoldierAffectionGrowthTableAccessor.Keys;
				if(0 < keys.Length && Int32.TryParse(keys[0], out originRank))
				{
					return originRank;
				}
				return 1;
			}

			// For an owned soldier, the rank is the value stored in the collection.
			return collectionInfos[id];
		}

		public bool isHadEvolution(string evoId)
		{
			Dictionary<string, int> collectionInfos = ServiceLocator<UserStatus>.Instance.getCollectionInfos;
			// True when the evolution id is a key in the player's collection.
			return collectionInfos.ContainsKey(evoId);
		}
	}
}
