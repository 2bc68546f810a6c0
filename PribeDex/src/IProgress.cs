/*
 * Progress reporting contract: Evn takes a Guid with arbitrary arguments, and Ratio is both read
 * and set.
 */
using System;

namespace PribeDex
{
    public interface IProgress
    {
        void Evn(Guid id, params object[] prm);

        /// <summary>
        /// Сколько продвинулся
        /// </summary>
        double Ratio { get; set; }
    }
}
