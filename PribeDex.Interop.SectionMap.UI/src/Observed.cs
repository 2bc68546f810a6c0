using System;
using System.ComponentModel;

namespace PribeDex.Interop
{
    /// <summary>
    /// An observed value.
    /// </summary>
    public class Observed<T> : INotifyPropertyChanged
    {
        #region Variables        
        T value;
        #endregion

        #region Constructors

        public Observed()
        {
            NotificationActive = true;
        }

        public Observed(T value)
            : this()
        {
            this.value = value;
        }
        #endregion

        #region Properties

        /// <summary>
        /// Property changed event.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Event activity.
        /// </summary>
        public bool NotificationActive { get; set; }

        /// <summary>
        /// Get or set an observed value.
        /// </summary>
        public T Value
        {
            get
            {
                return this.value;
            }
            set
            {
                // Check for change.
                if (!object.ReferenceEquals(this.value, value))
                {
                    // Set value.
                    this.value = value;

                    // Notify change.
                    NotifyPropertyChanged("Value");
                }
            }
        }
        #endregion

        #region Methods
        public override string ToString()
        {
            // A null value prints as an empty string.
            if (value != null)
            {
                return value.ToString();
            }

            return String.Empty;
        }

        /// <summary>
        /// Notify a property has changed.
        /// </summary>
        /// <param name="propertyName">The property name.</param>
        private void NotifyPropertyChanged(string propertyName)
        {
            // While this is false, the value still changes but no event is raised, and none is
            // sent later when notices are turned back on.
            if (NotificationActive)
            {
                // Copy to a local first so an unsubscribe between the null check and the call
                // cannot leave a null handler.
                PropertyChangedEventHandler handler = PropertyChanged;
                if (handler != null)
                {
                    handler(this, new PropertyChangedEventArgs(propertyName));
                }
            }
        }
        #endregion
    }
}
