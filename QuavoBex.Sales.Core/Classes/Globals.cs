using System;
using System.ComponentModel;

namespace QuavoBex.Sales.Core.Classes
{
    /// <summary>
    /// Settings shared by the whole client: the system it serves, the backend base URLs and the
    /// logging switches. The host fills it from its configuration at start.
    /// </summary>
    public class Globals : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        private int _systemID;
        public int SystemID
        {
            get => _systemID;
            set
            {
                _systemID = value;
                OnPropertyChanged(nameof(SystemID));
            }
        }

        public Uri SalesConfigurationApiBaseUrl { get; set; }
        public Uri OrdersApiBaseUrl { get; set; }
        public Uri LoggingApiBaseUrl { get; set; }
        public Uri SalesPostCodesApiBaseUrl { get; set; }

        /// <summary>
        /// Instagram's addresses for the authorise step and for the graph calls, each ending in "/".
        /// </summary>
        public Uri InstagramApiBaseUrl { get; set; }
        public Uri InstagramGraphApiBaseUrl { get; set; }
        public bool LogErrors { get; set; }
        public LogLevel LogLevel { get; set; }

        /// <summary>
        /// The secret that ISecurityProvider derives its encryption key from.
        /// </summary>
        public string EncryptionKey { get; set; }

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
