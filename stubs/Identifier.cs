// Stand-in for the Tekla Structures Open API (not the real product): only the members this
// project calls.
using System;

namespace Tekla.Structures
{
    /// <summary>
    /// Identity of a model object: its number in the model and its GUID.
    /// </summary>
    public class Identifier
    {
        public Identifier()
        {
        }

        public Identifier(Guid guid)
        {
            GUID = guid;
        }

        public int ID { get; set; }

        public Guid GUID { get; internal set; }
    }

    public static class TeklaStructuresInfo
    {
        public static string GetCurrentProgramVersion()
        {
            return "stand-in " + typeof(TeklaStructuresInfo).Assembly.GetName().Version;
        }
    }
}
