/*
 * Bundles one message template with the country and language options for an add or edit form. Both
 * option lists start empty, never null.
 */
using QuavoBex.Sales.Core.Models;
using System.Collections.Generic;

namespace QuavoBex.Sales.Core.Dtos
{
    public class AddEditMessageTemplateDto
    {
        public MessageTemplates MessageTemplate { get; set; }
        public List<KeyValuePair<int, string>> Countires { get; set; } = new List<KeyValuePair<int, string>>();
        public List<KeyValuePair<int, string>> Languages { get; set; } = new List<KeyValuePair<int, string>>();
    }
}
