using System.Collections.Generic;
using UnityEngine;

namespace Menu
{
	/// <summary>
	/// One history line: when and what.
	/// </summary>
	public class RecordInfo
	{
		public string time;
		public string text;

		public RecordInfo(string time, string text)
		{
			this.time = time;
			this.text = text;
		}
	}

	/// <summary>
	/// One held item as the item list shows it.
	/// </summary>
	public struct ItemInfo
	{
		public Sprite sprite;
		public int amount;
		public string name;
		public string comment;
	}

	/// <summary>
	/// A world of the story replay menu and the area quest it leads to.
	/// </summary>
	public class World
	{
		public string worldName;
		public string areaId;

		public World(string worldName, string areaId)
		{
			this.worldName = worldName;
			this.areaId = areaId;
		}
	}

	/// <summary>
	/// A replayable scene: its label and script.
	/// </summary>
	public class Area
	{
		public string name;
		public string script;

		public Area(string name, string script)
		{
			this.name = name;
			this.script = script;
		}
	}

	public class EventArea
	{
		public string areaName;
		public List<object> missionIds;

		public EventArea(string areaName, List<object> missionIds)
		{
			this.areaName = areaName;
			this.missionIds = missionIds;
		}
	}

	public class EventMission
	{
		public string name;
		public string script;

		public EventMission(string name, string script)
		{
			this.name = name;
			this.script = script;
		}
	}
}
