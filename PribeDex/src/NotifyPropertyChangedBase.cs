/*
 * Lets subclasses raise PropertyChanged by passing a property name to NotifyPropertyChanged.
 */
using System.ComponentModel;

namespace PribeDex
{
    /// <summary>
    /// Raises PropertyChanged for the subclasses' properties.
    /// </summary>
    public abstract class NotifyPropertyChangedBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void NotifyPropertyChanged(string propertyName)
        {
            // With no subscriber the event is null, and calling it would throw.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
