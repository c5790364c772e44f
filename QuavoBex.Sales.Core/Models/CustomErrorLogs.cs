/*
 * Two plain classes with no table or key attributes, each holding a nullable system ID and
 * free-form string properties. The menu upload variant adds a nullable branch ID and a second
 * string.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace QuavoBex.Sales.Core.Models
{
   public class CustomErrorLogs 
    {
        public int? SystemID { get; set; }

        public string CustomProperty1 { get; set; }

    }   
    
    public class CustomMenuUploadLogs 
    {
        public int? SystemID { get; set; }

        public int? BranchID { get; set; }
        public string CustomProperty1 { get; set; }
        public string CustomProperty2 { get; set; }

    }
}
