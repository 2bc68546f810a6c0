/*
 * Plain holder for the main version, model name, model path and program full name, with no logic.
 */
namespace PribeDex.Tekla
{
    public class TeklaInfo
    {
        public TeklaStructuresVersions MainVersion { get; set; }
        public string ModelName { get; set; }
        public string ModelPath { get; set; }
        public string ProgramFullName { get; set; }
    }




}
