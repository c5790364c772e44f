/*
 * Newtonsoft.Json binds JSON keys to these properties by name, so the lower-case underscore names
 * must stay as written to match the payload keys.
 */
using System.Runtime.Serialization.Json;
using Newtonsoft.Json;

namespace QuavoBex.Sales.Core.UIModels.BeeLikedApiModels
{
    public class BeeLikedAuthentication
    {
        public string access_token { get; set; }
        public string refresh_token { get; set; }
        public string token_type { get; set; }
        public string session_state { get; set; }
        public int expires_in { get; set; }
        public int refresh_expires_in { get; set; }
        public int notbBeforePolicy { get; set; }
    }
}
