/*
 * Builds menu lists of worlds, areas and missions whose story scripts the player may replay, by
 * joining the world and area tables with the player's quest status. A world counts as open when
 * the first mission of any of its area entries has either a start script that is not LOCK, or an
 * end script whose status is NON_CLEAR or SECRET. Selection runs top-down: a world list feeds
 * setSelectWorld and getAreaList, while event worlds feed getEventQuestArea, setSelectEventArea
 * and getEventMissionList. The table accessors are created lazily and dropped by cleanUp. The
 * single AreaTable is shared, so each method calls setUp with its own area id before reading Keys.
 */
using UnityEngine;
using System.Collections.Generic;
namespace Menu {
	public class EventScirptHandler {
		private World			selectWorld_;
		private EventArea		selectEventArea_;

		private WorldTableAccessor		worldTableAccessor_		= null;
		private AreaWorldTableAccessor	areaWorldTableAccessor_	= null;
		private List<World>				openWorldList_; 

		/// <summary>
		/// Created on first access from the "world_single" table; after cleanUp the next access
		/// creates a new one.
		/// </summary>
		private WorldTableAccessor WorldTable {
			get{
				if( worldTableAccessor_ == null ){
					worldTableAccessor_ = new WorldTableAccessor("world_single");
				}
				return worldTableAccessor_;
			}
		}

		/// <summary>
		/// Drops the cached accessors and the last world list; the next property access rebuilds
		/// the accessors.
		/// </summary>
		public void cleanUp()
		{
			worldTableAccessor_			= null;
			areaWorldTableAccessor_		= null;
			openWorldList_				= null;
		}

		private AreaWorldTableAccessor AreaTable {
			get{
				if( areaWorldTableAccessor_ == null ){
					areaWorldTableAccessor_					= new AreaWorldTableAccessor();
				}
				return areaWorldTableAccessor_;
			}
		}
		public EventScirptHandler()
		{
		}

		/// <summary>
		/// The tutorial entry is always first, with areaId "tutorial", the value getAreaList checks
		/// for.
		/// </summary>
		public List<World> getNormalQuestWorld()
		{
			openWorldList_				= null;
			openWorldList_				= new List<World>();
			openWorldList_.Add( new World( MessageTableAccessor.Instance.getMessage( "quest_name_world_tutorial_scenario" ), "tutorial" ));

			string[]	keys 			= WorldTable.Keys;
			
			// The loop runs one past the key count and skips i == 0, so keys[i-1] visits each key
			// once; with 3 keys, i = 1..3 reads keys[0..2].
			for( int i = 0; i < keys.Length+1; i++ ){
				if( i == 0 ) continue;
				if( WorldTable.getCategory( keys[i-1] ) != "normal" ) continue;

				string areaId	= WorldTable.getAreaQuestId( keys[i-1] );

				// A normal world is listed only when its area has an open mission.
				if( isOpenArea( areaId ) ){
					openWorldList_.Add( new World( MessageTableAccessor.Instance.getMessage( WorldTable.getName( keys[i-1] ) ), WorldTable.getAreaQuestId( keys[i-1] )));
				}
			}
			return openWorldList_;
		}
		
		/// <summary>
		/// Returns true on the first area entry whose mission check passes, and false when no entry
		/// passes.
		/// </summary>
		private bool isOpenArea( string areaId )
		{
			AreaTable.setUp( areaId );
			string[] keys = AreaTable.Keys;

			for( int i = 0; i < keys.Length; i++ ){
				List<object> missionIds = AreaTable.getMissionId( keys[i] );

				if( isOpenMissions( missionIds ) ) return true;
			}
			return false;
		}

		/// <summary>
		/// Only the first mission id of the entry is checked.
		/// </summary>
		private bool isOpenMissions( List<object> missionList )
		{
			string missionId = (string)missionList[0];

			return isOpenMission( missionId );
		}

		private bool isOpenMission( string missionId )
		{
			if( isOpenStartScript( missionId ) || isOpenEndScript( missionId ) ){
				return true;
			}
			return false;
		}

		/// <summary>
		/// Needs a status entry for the mission, a non-empty start script, and any status other
		/// than LOCK.
		/// </summary>
		private bool isOpenStartScript( string missionId )
		{
			Dictionary<string, QuestStatusInfo> questInfo = ServiceLocator<UserStatus>.Instance.QuestInfo;

			if(	questInfo.ContainsKey( missionId ) ){
				if(		!string.IsNullOrEmpty( Singleton<MissionTableAccessor>.Instance.getStartScript( missionId ) )
						&& questInfo[missionId].openStatus != QuestStatusInfo.OpenStatus.LOCK )
					
				{
					return true;
				}
			}
			return false;
		}
		
		/// <summary>
		/// The end script counts only while the status is NON_CLEAR or SECRET.
		/// </summary>
		private bool isOpenEndScript( string missionId )
		{
			Dictionary<string, QuestStatusInfo> questInfo = ServiceLocator<UserStatus>.Instance.QuestInfo;
			
			if(	questInfo.ContainsKey( missionId ) ){
				if( !string.IsNullOrEmpty( Singleton<MissionTableAccessor>.Instance.getEndScript( missionId ) ) ){
					if(		questInfo[missionId].openStatus == QuestStatusInfo.OpenStatus.NON_CLEAR
							|| questInfo[missionId].openStatus == QuestStatusInfo.OpenStatus.SECRET )
					{
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Same filter as getNormalQuestWorld for the "event" category, but with no tutorial entry
		/// and no shifted index.
		/// </summary>
		public List<World> getEventQuestWorld()
		{
			openWorldList_				= null;
			openWorldList_				= new List<World>();

			string[]	keys 			= WorldTable.Keys;

			for( int i = 0; i < keys.Length; i++ ){
				if( WorldTable.getCategory( keys[i] ) != "event" ) continue;

				string areaId	= WorldTable.getAreaQuestId( keys[i] );
				
				if( isOpenArea( areaId ) ){
					openWorldList_.Add( new World( MessageTableAccessor.Instance.getMessage( WorldTable.getName( keys[i] ) ), WorldTable.getAreaQuestId( keys[i] )));
				}
			}
			return openWorldList_;
		}
		
		/// <summary>
		/// Returns a new empty list on each call.
		/// </summary>
		public List<World> getOtherWorld()
		{
			List<World> worldList = new List<World>();	
			return worldList;
		}

		public void setSelectWorld( World world )
		{
			selectWorld_	= world;
		}

		public string getSelectWorldName()
		{
			return selectWorld_.worldName;
		}

		/// <summary>
		/// The tutorial world yields two fixed scripts. For any other world, each mission of each
		/// area entry can add up to two entries, one for the start script and one for the end
		/// script. Each entry is labelled with the area name plus a suffix message.
		/// </summary>
		public List<Area> getAreaList()
		{
			List<Area>	areaList		= new List<Area>();

			// selectWorld_ must first be set through setSelectWorld.
			if( selectWorld_.areaId == "tutorial" ){
				string	name	= MessageTableAccessor.Instance.getMessage( "quest_name_area_tutorial_scenario" );
				string 	script	= "stq0_001_01";

				areaList.Add( new Area( name + MessageTableAccessor.Instance.getMessage( "system_322" ), script ));
				name	= MessageTableAccessor.Instance.getMessage( "quest_name_area_tutorial_scenario" );
				script	= "stq0_001_02";
				areaList.Add( new Area( name + MessageTableAccessor.Instance.getMessage( "system_323" ), script ));
			}else{
				AreaTable.setUp( selectWorld_.areaId );
				string[] missionKeys = AreaTable.Keys;

				for( int i = 0; i < missionKeys.Length; i++ ){
					List<object> missionIds = AreaTable.getMissionId( missionKeys[i] );

					for( int j = 0; j < missionIds.Count; j++ ){
						if( isOpenStartScript( (string)missionIds[j] ) ){
							string name		= Singleton<MessageTableAccessor>.Instance.getMessage( AreaTable.getName( missionKeys[i] ) );
							string script	= Singleton<MissionTableAccessor>.Instance.getStartScript( (string)missionIds[j] );
							
							areaList.Add( new Area( name + MessageTableAccessor.Instance.getMessage( "system_336" ), script ));
						}
						if( isOpenEndScript( (string)missionIds[j] ) ){
							string name		= Singleton<MessageTableAccessor>.Instance.getMessage( AreaTable.getName( missionKeys[i] ) );
							string script	= Singleton<MissionTableAccessor>.Instance.getEndScript( (string)missionIds[j] );
							
							areaList.Add( new Area( name + MessageTableAccessor.Instance.getMessage( "system_337" ), script ));
						}
					}
				}
			}
			
			return areaList;
		}

		public void setSelectEventArea( EventArea selectEventArea )
		{
			selectEventArea_			= selectEventArea;
		}

		public string getSelectAreaName()
		{
			return selectEventArea_.areaName;
		}

		/// <summary>
		/// Only the first open event world is read. Each area is added once, on its first open
		/// mission (hence the break), and it carries the full mission id list, not only the open
		/// missions.
		/// </summary>
		public List<EventArea> getEventQuestArea()
		{
			List<EventArea> eventAreaList		= new List<EventArea>();

			List<World>	worldList	= getEventQuestWorld();
			if( worldList.Count > 0 ){
				AreaTable.setUp( worldList[0].areaId );
				string[] areaKeys		= AreaTable.Keys;
				for( int i = 0; i < areaKeys.Length; i++ ){
					List<object> missionIds = AreaTable.getMissionId( areaKeys[i] );
					for( int j = 0; j < missionIds.Count; j++ ){
						if( isOpenStartScript( (string)missionIds[j] ) || isOpenEndScript( (string)missionIds[j] ) ){
							string name = Singleton<MessageTableAccessor>.Instance.getMessage( AreaTable.getName( areaKeys[i] ) );
							eventAreaList.Add( new EventArea( name, AreaTable.getMissionId( areaKeys[i] ) ) );
							break;
						}
					}
				}
			}
			return eventAreaList;
		}

		/// <summary>
		/// Requires setSelectEventArea first. A mission whose start and end scripts both pass adds
		/// two entries.
		/// </summary>
		public List<EventMission> getEventMissionList()
		{
			List<EventMission> eventMissionList		= new List<EventMission>();

			for( int i = 0; i < selectEventArea_.missionIds.Count; i++ ){
				if( isOpenStartScript( (string)selectEventArea_.missionIds[i] ) ){
					string name		= MessageTableAccessor.Instance.getMessage( Singleton<MissionTableAccessor>.Instance.getName( (string)selectEventArea_.missionIds[i] ) );
					string script	= Singleton<MissionTableAccessor>.Instance.getStartScript( (string)selectEventArea_.missionIds[i] );
					eventMissionList.Add( new EventMission( name + MessageTableAccessor.Instance.getMessage("system_322"), script ));
				}
				if( isOpenEndScript( (string)selectEventArea_.missionIds[i] ) ){
					string name		= MessageTableAccessor.Instance.getMessage( Singleton<MissionTableAccessor>.Instance.getName( (string)selectEventArea_.missionIds[i] ) );
					string script	= Singleton<MissionTableAccessor>.Instance.getEndScript( (string)selectEventArea_.missionIds[i] );
					eventMissionList.Add( new EventMission( name + MessageTableAccessor.Instance.getMessage("system_323"), script ));
				}
			}
			return eventMissionList;
		}
	}
}
