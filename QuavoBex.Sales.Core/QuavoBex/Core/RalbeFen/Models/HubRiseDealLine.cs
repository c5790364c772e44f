/*
 * The JSON shape of one deal line; position is typed as object so it can hold any JSON value.
 */
namespace QuavoBex.Core.RalbeFen.Models
{
    public class HubRiseDealLine
    {
        public int deal_key { get; set; }
        public object position { get; set; }
        public string label { get; set; }
        public string pricing_effect { get; set; }
        public string pricing_value { get; set; }
    }
}
