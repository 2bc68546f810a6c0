/*
 * Wraps a single value and raises PropertyChanged for "Value" when it is replaced, unless
 * NotificationActive is switched off.
 */
using System.ComponentModel;

namespace PribeDex.Interop
{
    public class Observed<T> : INotifyPropertyChanged
    {
        private T value;

        public Observed()
        {
            NotificationActive = true;
        }

        public Observed(T value) : this()
        {
            this.value = value;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public bool NotificationActive { get; set; }

        private void NotifyPropertyChanged(string propertyName)
        {
            if (NotificationActive == false) return;
            
            // Copying the handler to a local keeps a concurrent unsubscribe from nulling it
            // between the check and the call.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null) handler(this, new PropertyChangedEventArgs(propertyName));
        }

        public T Value
        {
            get { return value; }
            set
            {
                // Compares references, so a boxed value type always counts as changed and two
                // equal but distinct strings notify too.
                if ((object)this.value != (object)value)
                {
                    this.value = value;
                    NotifyPropertyChanged("Value");
                }
            }
        }

        public override string ToString()
        {
            if (value != null) return value.ToString();
            return string.Empty;
        }
    }
}
