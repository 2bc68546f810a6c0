using System;
using PribeDex.Tekla.Link.Common;

namespace PribeDex.Tekla
{
	public partial class Tekla
	{
		private Tekla()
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

			if (version != TeklaStructuresVersions.NotSet)
			{
				link = ConnectVersion(version, modelPath);
			}
			else
			{
				// Enum.GetValues includes NotSet itself, so it is also passed to ConnectVersion;
				// versions are tried in ascending enum value order.
				foreach (TeklaStructuresVersions enum_version in Enum.GetValues(typeof(TeklaStructuresVersions)))
				{
					link = ConnectVersion(enum_version, modelPath);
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
