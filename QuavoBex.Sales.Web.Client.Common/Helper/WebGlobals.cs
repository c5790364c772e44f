/*
 * Extends the shared Globals with the current branch, bag count and table state. Each setter
 * stores the value and then calls OnPropertyChanged with the property's name, even when the value
 * is unchanged, so listeners refresh on every assignment.
 */
using QuavoBex.Sales.Core.Classes;
using QuavoBex.Sales.Core.Models;
using QuavoBex.Sales.Core.Models.OrderModels;

namespace QuavoBex.Sales.Web.Client.Common.Helper
{
    public class WebGlobals : Globals
    {
        private Branch _branch { get; set; }
        private TableState _tableState;

        public Branch Branch
        {
            get => this._branch;
            set
            {
                this._branch = value;
                OnPropertyChanged(nameof(Branch));
            }
        }

        private double _bagCount { get; set; }

        public double BagCount
        {
            get => this._bagCount;
            set
            {
                this._bagCount = value;
                OnPropertyChanged(nameof(BagCount));
            }
        }

        public TableState TableState
        {
            get => _tableState;
            set
            {
                _tableState = value;
                OnPropertyChanged(nameof(TableState));
            }
        }

    }
}
