using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace KFPrinter.Common
{
    /// <summary>
    /// Base for bindable objects: CallBack raises PropertyChanged for the named property, or for
    /// the calling property when no name is given.
    /// </summary>
    public class NotifyHelper : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void CallBack([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
