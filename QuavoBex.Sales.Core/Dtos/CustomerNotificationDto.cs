/*
 * A customer's notification as shown in the app, with its read state observable.
 */
using QuavoBex.Sales.Core.UIModels;
using System;

namespace QuavoBex.Sales.Core.Dtos
{
    public class CustomerNotificationDto : BaseUIModel
    {
        public string Title { get; set; }
        public string Body { get; set; }
        public int NotificationID { get; set; }
        public DateTime DateTime { get; set; }

        private bool _isRead;
        /// <summary>
        /// The setter stores the value and then calls OnPropertyChanged from BaseUIModel, so
        /// listeners bound to IsRead see the change. It raises the event even when the value is
        /// unchanged.
        /// </summary>
        public bool IsRead
        {
            get { return _isRead; }
            set
            {
                _isRead = value;
                OnPropertyChanged(nameof(IsRead));
            }
        }
    }
}
