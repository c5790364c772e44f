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

        private static Action _propertyHasChanged;

        /// <summary>
        /// Raised when a property of any view model changes, so a layout re-renders whatever
        /// page or popup it holds. The client runs one user per process, so one list serves all.
        /// </summary>
        public event Action PropertyHasChanged
        {
            add => _propertyHasChanged += value;
            remove => _propertyHasChanged -= value;
        }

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
            _propertyHasChanged?.Invoke();
        }
    }
}
