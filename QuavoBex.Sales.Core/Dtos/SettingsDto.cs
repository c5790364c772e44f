namespace QuavoBex.Sales.Core.Dtos
{
    /// <summary>
    /// A setting as the back office lists and edits it; it maps field by field onto Setting.
    /// </summary>
    public class SettingsDto
    {
        public int SettingId { get; set; }
        public int SystemId { get; set; }
        public byte? CountryId { get; set; }
        public int? BranchId { get; set; }
        public string SettingName { get; set; }
        public string SettingValue { get; set; }
        public bool IsHidden { get; set; }
        public bool IsReadOnly { get; set; }
        public string DataType { get; set; }
        public string DisplayText { get; set; }
        public int? CategoryId { get; set; }
    }
}
