using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace QuavoBex.Sales.Core.ViewModels
{
    /// <summary>
    /// Property-change notification and the busy flag that every view model and layout binds to.
    /// </summary>
    public class BasicViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raised with every property change, for views that only need to re-render.
        /// </summary>
        public event Action PropertyHasChanged;

        private bool _isBusy;
        public bool IsBusy
        {
            get => _isBusy;
            set
            {
                _isBusy = value;
                OnPropertyChanged(nameof(IsBusy));
            }
        }

        public void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            PropertyHasChanged?.Invoke();
        }
    }
}
