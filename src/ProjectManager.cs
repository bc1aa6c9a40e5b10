/// <summary>
/// Project-wide facts kept for the whole run: the app version that interrupted-battle saves are stamped with.
/// </summary>
public class ProjectManager : SingleObject<ProjectManager>
{
	private VersionInfo _versionInfo;

	public VersionInfo versionInfo
	{
		get
		{
			if (_versionInfo == null)
			{
				_versionInfo = VersionInfo.Load();
			}
			return _versionInfo;
		}
	}
}
