using System;

namespace PribeDex.Tekla
{
	public partial class TeklaConnection
	{
		private TeklaConnection()
		{

		}

		/// <summary>
		/// Connect to Tekla database
		/// </summary>
		/// <param name="version">If not set, each version is tried in turn until one connects</param>
		/// <param name="modelPath">Path of the Tekla model</param>
		public static ILink Connect(TeklaStructuresVersions version, string modelPath)
		{
			ILink link = null;

			if (version != TeklaStructuresVersions.Unknown)
			{
				link = ConnectVersion(version, modelPath);
			}
			else
			{
				// Enum.GetValues includes Unknown itself, so it is also passed to ConnectVersion;
				// versions are tried in ascending enum value order.
				foreach (TeklaStructuresVersions enumVersion in Enum.GetValues(typeof(TeklaStructuresVersions)))
				{
					link = ConnectVersion(enumVersion, modelPath);
					// Returns null when no version connects.
					if (link != null)
					{
						break;
					}
				}
			}

			return link;
		}
	}
}
