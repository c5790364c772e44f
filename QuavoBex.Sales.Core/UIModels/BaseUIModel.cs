using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace QuavoBex.Sales.Core.UIModels
{
    /// <summary>
    /// Property-change notification for models that views bind to.
    /// </summary>
    public class BaseUIModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
