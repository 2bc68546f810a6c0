/*
 * Node that maps a first name to a second name and Guid, checking the Guid through a
 * caller-supplied delegate to report a missing or invalid pairing.
 */
namespace PribeDex.Interop.MatViewModel
{
    public class Pair : Node
    {
        public Observed<string> FirstName { get; set; }
        public Observed<string> SecondName { get; set; }
        public string SecondGuid;
        public delegate bool IsGuidExists(string guid);

        public Pair(IsGuidExists isGuidExists)
            : base()
        {
            FirstName = new Observed<string>();
            SecondName = new Observed<string>();
            this.isGuidExists = isGuidExists;
        }

        IsGuidExists isGuidExists;

        /// <summary>
        /// An empty or whitespace SecondName gives nopair before the delegate is consulted;
        /// otherwise an unknown SecondGuid gives wrongpair.
        /// </summary>
        public override void EvaluateStatus()
        {
            if (string.IsNullOrWhiteSpace(SecondName.Value))
            {
                status.Value = StatusNoPair;
                return;
            }

            if (!isGuidExists(SecondGuid))
            {
                status.Value = StatusWrongPair;
                return;
            }

            status.Value = string.Empty;
        }
    }
}
