/*
 * Adds to BaseModel a nullable LegacyID that Newtonsoft.Json leaves out of serialized output.
 */
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;

namespace QuavoBex.Sales.Core.Models
{
    public class SyncBaseModel : BaseModel
    {
        #region Properties

        [JsonIgnore]
        public virtual int? LegacyID { get; set; }

        #endregion Properties
    }
}
