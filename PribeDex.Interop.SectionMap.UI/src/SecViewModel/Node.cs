/*
 * Base tree node whose Status getter re-runs EvaluateStatus on every read and returns the same
 * status object; the base version sets it empty, and subclasses override it.
 */
namespace PribeDex.Interop.SecViewModel
{
    public class Node
    {

        public Observed<string> Status
        {
            get
            {
                EvaluateStatus();
                return status;
            }
        }
        public virtual void EvaluateStatus()
        {
            status.Value = string.Empty;
        }
        public const string StatusNoPair = "nopair";
        public const string StatusWrongPair = "wrongpair";
        protected Observed<string> status = new Observed<string>();
    }
}
