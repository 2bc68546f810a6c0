/*
 * A node that pairs a first name with a second entry identified by SecondGuid, and checks that
 * guid through a lookup passed to the constructor.
 */
namespace PribeDex.Interop.SecViewModel
{
    public class Pair : Node
    {
        public Observed<string> FirstName { get; set; }
        public Observed<string> SecondName { get; set; }
        public string SecondGuid;
        private IsGuidExists isGuidExists;

        public delegate bool IsGuidExists(string guid);

        public Pair (IsGuidExists isGuidExists)
        {
            FirstName = new Observed<string>();
            SecondName = new Observed<string>();
            this.isGuidExists = isGuidExists;
        }

        public override void EvaluateStatus()
        {
            // The checks run in order: a blank second name yields nopair before any lookup, then
            // an unknown guid yields wrongpair, otherwise the status is empty.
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
