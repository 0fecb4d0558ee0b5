/*
 * Builds warning texts for a project whose version is newer than the IDE's, from strings in
 * VersionNewerResource, and carries the version data those texts use. The open and overwrite texts
 * share one warning paragraph, then a blank line, then a format string filled with the project
 * version as {0} and the IDE version as {1}.
 */
namespace Ixbeza.IEC61131.IdeUtil
{
	public static class VersionNewerText
	{
		public static string NewerProjectCaption()
		{
			return VersionNewerResource.NewerProjectCaption;
		}
		
		public static string NewerProjectOpenText(VersionCheckData data)
		{
			return VersionNewerResource.NewerProjectWarningText + "\n\n" + string.Format(VersionNewerResource.NewerProjectOpenFormat, data.ProjectVersion, data.IdeVersion);
		}
		
		public static string NewerProjectOverwriteText(VersionCheckData data)
		{

			return VersionNewerResource.NewerProjectWarningText + "\n\n" + string.Format(VersionNewerResource.NewerProjectOverwriteFormat, data.ProjectVersion, data.IdeVersion);			
		}
	}

	/// <summary>
	/// Callers can only read the values set once in the constructor; only subclasses reach the
	/// protected fields.
	/// </summary>
	public class VersionCheckData
	{
		/// <summary>
		/// State and ComparedVersion are stored but not read by the text builders above.
		/// </summary>
		protected bool state_;

		protected string projectVersion_;

		protected string comparedVersion_;

		protected string ideVersion_;

		public VersionCheckData(bool state,string projectVersion, string comparedVersion, string ideVersion)
		{
			state_ = state;
			projectVersion_ = projectVersion;
			comparedVersion_ = comparedVersion;
			ideVersion_ = ideVersion;

		}

		public bool State
		{
			get { return this.state_; }

			
		}
		
		public string ProjectVersion
		{
			get { return this.projectVersion_; }
			
		}

		public string ComparedVersion
		{
			get { return this.comparedVersion_; }

		}

		
		public string IdeVersion
		{
			get { return this.ideVersion_; }
		}
	}
}
