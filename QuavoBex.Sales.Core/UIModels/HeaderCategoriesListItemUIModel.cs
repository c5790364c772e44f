/*
 * A header category entry whose IsActive setter raises a property change notice on every set, so a
 * bound view updates when the active category changes.
 */
namespace QuavoBex.Sales.Core.UIModels
{
    public class HeaderCategoriesListItemUIModel : BaseUIModel
    {
        public int ItemID { get; set; }

        public string CategoryName { get; set; }


        private bool _isActive;
        public bool IsActive
        {
            get { return _isActive; }
            set
            {
                _isActive = value;
                OnPropertyChanged(nameof(IsActive));
            }
        }

    }
}
