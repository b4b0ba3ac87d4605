namespace WebApi.Decoder
{
	/// <summary>
	/// Values of Server.MaintenanceStatus.State.
	/// </summary>
	public static class CodeMaintenance
	{
		public const double IN_PROGRESS = 1;
	}
}
