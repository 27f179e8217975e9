/*
 * Base class for objects that raise PropertyChanged; calling OnPropertyChanged from a property
 * setter without an argument reports that property's name through CallerMemberName.
 */
using System.Runtime.CompilerServices;
using System.ComponentModel;

namespace IAStorUtil
{
    public abstract class NotifyPropertyChanged : System.ComponentModel.INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
