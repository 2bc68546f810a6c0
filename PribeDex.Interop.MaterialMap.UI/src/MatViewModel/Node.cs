/*
 * Base view-model node exposing an observable status string, empty by default.
 */
namespace PribeDex.Interop.MatViewModel
{
    public class Node
    {
        public const string StatusNoPair = "nopair";
        public const string StatusWrongPair = "wrongpair";

        protected Observed<string> status = new Observed<string>();
        /// <summary>
        /// Each read reruns EvaluateStatus before returning the same status instance, so bindings
        /// see current state.
        /// </summary>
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
    }
}
