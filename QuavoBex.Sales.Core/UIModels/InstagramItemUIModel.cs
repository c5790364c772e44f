using Newtonsoft.Json;
using System.Collections.Generic;

namespace QuavoBex.Sales.Core.UIModels
{
    public class InstagramItemUIModel
    {
        public string ImageUrl { get; set; }

        public List<InstagramPlusBtnCtrlUIModel> BtnsList { get; set; }
    }

    public class InstagramPlusBtnCtrlUIModel
    {
        public double relativeX { get; set; }

        public double relativeY { get; set; }

        public string Text { get; set; }

        public int ProductID { get; set; }
    }
}
