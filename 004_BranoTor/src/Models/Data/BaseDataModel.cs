using System.ComponentModel;

namespace BranoTor.Models.Data
{
    public class BaseDataModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        public BaseDataModel() { }

        protected void NotifyPropertyChanged(PropertyChangedEventArgs eventArgs)
        {
            // With no handlers attached, the call is skipped instead of throwing.
            PropertyChanged?.Invoke(this, eventArgs);
        }
    }
}
