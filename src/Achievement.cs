/// <summary>
/// One achievement: id is its AchievID's number as text, which GameServices maps to the services'
/// id. GameServices sets reportedToServices when the services confirm the report.
/// </summary>
public class Achievement
{
	public string id;

	public bool unlocked;

	public bool reportedToServices;

	/// <summary>
	/// Does nothing while signed out; GameServices.TryReportSavedAchieves retries after sign-in.
	/// </summary>
	public void TryReportToGameServices()
	{
		GameServices.ReportAchiev((AchievID)int.Parse(id));
	}
}
