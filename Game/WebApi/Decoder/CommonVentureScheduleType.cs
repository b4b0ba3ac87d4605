/*
 * Wraps a decoded schedule object: an event flag that falls back to false, plus an achieved ratio
 * and an end time that both fall back to 0.
 */
namespace WebApi.Decoder
{
	public sealed class CommonVentureScheduleType : JsonSchemaBakedClassGenerator.BakedBase
	{
		public CommonVentureScheduleType(object json) : base(json)
		{
		}
		public bool HasEvent
		{
			get
			{
				return this.asMapBoolean("has_event",false);
			}
		}
		public double AchievedRatio
		{
			get
			{
				return this.asMapNumber("achieved_ratio",0);
			}
		}
		public double EndAt
		{
			get
			{
				return this.asMapNumber("end_at",0);
			}
		}
	}
}
