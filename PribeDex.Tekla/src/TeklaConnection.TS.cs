namespace PribeDex.Tekla
{
	public partial class TeklaConnection
	{
		/// <summary>
		/// A link to the running program when it is of the given version (Unknown takes any) and,
		/// when a model path is given, has that model open; otherwise null.
		/// </summary>
		private static ILink ConnectVersion(TeklaStructuresVersions version, string modelPath)
		{
			ILink link = Link.Create();
			TeklaInfo info = link == null ? null : link.GetInfo();
			if (info == null
				|| (version != TeklaStructuresVersions.Unknown && version != info.MainVersion)
				|| (modelPath != null && modelPath != info.ModelPath))
			{
				return null;
			}
			return link;
		}
	}
}
