using System;

namespace PribeDex
{
    /// <summary>
    /// Progress that keeps the ratio and ignores events; subclasses report them.
    /// </summary>
    public class Progress : IProgress
    {
        public virtual void Evn(Guid id, params object[] prm)
        {
        }

        public virtual double Ratio { get; set; }
    }

    /// <summary>
    /// Progress for callers that want no reports.
    /// </summary>
    public class NullProgress : Progress
    {
    }

    /// <summary>
    /// One stage of a parent progress: its ratio 0..1 fills the parent's range from..to, and its
    /// events go to the parent.
    /// </summary>
    public class SubProgress : IProgress
    {
        private readonly IProgress parent;
        private readonly double from;
        private readonly double to;
        private double ratio;

        public SubProgress(IProgress parent, double from, double to)
        {
            this.parent = parent;
            this.from = from;
            this.to = to;
        }

        public void Evn(Guid id, params object[] prm)
        {
            parent.Evn(id, prm);
        }

        public double Ratio
        {
            get { return ratio; }
            set
            {
                ratio = value;
                parent.Ratio = from + value * (to - from);
            }
        }
    }
}
