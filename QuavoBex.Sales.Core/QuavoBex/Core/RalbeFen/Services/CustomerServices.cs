/*
 * Wraps a remote customer API reached through one Communications helper built from the base URL:
 * login, address lookup, e-mail check, registration, update, deletion, id lookup and password
 * reset. Each method builds a relative path or payload, sends it by GET, DELETE or POST, and turns
 * the reply string into a typed result. Several replies come back as quoted JSON, so login,
 * address lookup and update unwrap them with string replaces before parsing. The markers "-1" and
 * "ERROR" become failure values or exceptions, depending on the method.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;
using QuavoBex.Core.RalbeFen.Models;

namespace QuavoBex.Core.RalbeFen.Services
{
    public class CustomerServices
    {

        /// <summary>
        /// Shared by every call; each path below is relative to the base URL given to the
        /// constructor.
        /// </summary>
        Communications commHelper;
        public CustomerServices(string baseUrl)
        {
            this.commHelper = new Communications(baseUrl);
        }

        /// <summary>
        /// Writes the client id and the UTF-8 bytes of the password into the caller's request
        /// object, then gets the parsed result from HubRiseLogin. The server data comes back only
        /// for a valid user when branchId is given; every other path, including any exception,
        /// returns a new result with isValidUser false.
        /// </summary>
        public async Task<UserLoginData> Login(Guid clientID, Models.Credentials request, long? branchId = null)
        {
            request.ClientID = clientID.ToString();
            request.PasswordEncrypted = Encoding.UTF8.GetBytes(request.Password);
            try
            {
                var results = await HubRiseLogin(request);
                if (results.isValidUser)
                {
                    if (results.DeliveryAddresses != null && results.DeliveryAddresses.Count > 0)
                    {
                        // Newest first by AddressID: ids 3, 7, 5 become 7, 5, 3.
                        results.DeliveryAddresses.Sort((c1, c2) => c2.AddressID.CompareTo(c1.AddressID));
                    }
                    if (branchId != null)
                    {
                        return results;
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHelper.GetExceptionLineNumber(ex);
            }
            return new UserLoginData() { isValidUser = false };
        }

        public async Task<List<CutomerAddressModel>> GetCustomerAddresses(Guid clientID, string email)
        {
            // The reply is unwrapped the same way as the login reply: "{...}" loses its outer
            // quotes and the rn remnants are removed before the list is deserialized.
            return JsonConvert.DeserializeObject<List<CutomerAddressModel>>((await commHelper.SendCall("GetCustomerAddresses/" + clientID.ToString() + "/" + email, null, null, "GET")).Replace("\"{", "{").Replace("}\"", "}").Replace("rnrn", "").Replace("rn ", "").Replace(")rn", ")").Replace("rn}", "}"));
        }

        public async Task<bool> CustomerExists(string email, Guid clientID)
        {
            var response = await commHelper.SendCall("IsUniqueEmail/" + clientID.ToString() + "/" + email, null, null, "GET");
            // Boolean.Parse accepts only True or False, in any case, and throws on any other
            // reply.
            return Boolean.Parse(response);
        }
        async Task<UserLoginData> HubRiseLogin(Credentials request)
        {
            string results = await commHelper.ServicePost("Login", request);
            // A -1 reply is replaced by a quoted invalid-user payload, so it goes through the same
            // unwrapping and parsing as a real reply.
            if (results == "-1")
            {
                results = "\"{\"isValidUser\":false,\"User\":null,\"DeliveryAddresses\":[],\"PreviousOrders\":[]}\"";
            }

            results = results.Replace("\"{", "{").Replace("}\"", "}").Replace("rnrn", "").Replace("rn ", "").Replace(")rn", ")").Replace("rn}", "}");
            return JsonConvert.DeserializeObject<UserLoginData>(results);
        }

        public async Task<string> RegisterUser(Models.HubRiseCutomer customer, Models.HubRiseCutomerAddress customerAddress)
        {
            if (customer.ClientUD == default(Guid))
                throw new Exception("ClientUD/AdminClientID is not provided!");

            OnlineCustomer onlineCustomer = new OnlineCustomer();
            onlineCustomer.Customer = customer;

            // The address is sent only when AddressLine1 and Postcode are both non-empty; a null
            // address also leaves Address null.
            if (string.IsNullOrEmpty(customerAddress?.AddressLine1) || string.IsNullOrEmpty(customerAddress?.Postcode))
                onlineCustomer.Address = null;
            else
                onlineCustomer.Address = customerAddress;

            string results = await commHelper.ServicePost("RegisterCustomer", onlineCustomer);
            // Failure replies become a JSON string with both ids set to -1, so the caller gets
            // JSON rather than the raw error marker.
            if (results == "-1" || results.Equals("ERROR"))
                return JsonConvert.SerializeObject(new ResponseRegisterUser
                {
                    AddressID = -1,
                    CustomerID = -1
                });
            return results;
        }

        public async Task<bool> DeleteUser(Guid clientUD, string email, int customerId)
        {
            if (clientUD == default(Guid))
                throw new Exception("ClientUD/AdminClientID is not provided!");
            // Either a non-blank email or a customerId of 1 or more is required; both values go
            // into the path as given.
            if (String.IsNullOrWhiteSpace(email) && customerId < 1)
                throw new Exception("email or customer ID must be provided!");
            string result = await commHelper.SendCall(string.Format("DeleteCustomer/{0}/{1}/{2}", clientUD, email, customerId), null, null, "DELETE");
            return bool.Parse(result);
        }

        public async Task<int> GetCustomerId(Guid clientUD, string email)
        {
            if (clientUD == default(Guid))
                throw new Exception("ClientUD/AdminClientID is not provided!");
            if (String.IsNullOrWhiteSpace(email))
                throw new Exception("email must be provided!");
            string result = await commHelper.SendCall(string.Format("GetCustomerId/{0}/{1}", clientUD, email), null, null, "GET");
            return int.Parse(result);
        }

        public async Task<string> UpdateUser(Models.HubRiseCutomer customer, List<Models.HubRiseCutomerAddress> customerAddresses, long? branchId = null)
        {
            UpdateOnlineCustomer updateOnlineCustomer = new UpdateOnlineCustomer();
            updateOnlineCustomer.Customer = customer;
            foreach (var address in customerAddresses)
            {
                // Addresses missing AddressLine1 or Postcode are dropped; the rest are copied
                // field by field into new objects.
                if (!string.IsNullOrEmpty(address.AddressLine1) && !string.IsNullOrEmpty(address.Postcode))
                    updateOnlineCustomer.Addresses.Add(new HubRiseCutomerAddress
                    {
                        AddressLine1 = address.AddressLine1,
                        AddressLine2 = address.AddressLine2,
                        IsBillingAddress = address.IsBillingAddress,
                        Postcode = address.Postcode,
                        TownOrCity = address.TownOrCity,
                        AddressID = address.AddressID,
                        Archived = address.Archived,
                        IsPrimary = address.IsPrimary
                    });
            }


            string results = await commHelper.ServicePost("UpdateCustomer", updateOnlineCustomer);


            if (results == "-1" || results.Equals("ERROR"))
                return JsonConvert.SerializeObject(new ResponseRegisterUser
                {
                    AddressID = -1,
                    CustomerID = -1
                });

            results = results.Replace("\"{", "{").Replace("}\"", "}");
            // Drops the quotes still left around the payload, if any: the replace above has
            // already unwrapped a payload quoted once.
            results = results.TrimStart('"');
            results = results.TrimEnd('"');
            // With a branchId, the reply is parsed into UserLoginData and serialized again, so
            // only that model's properties remain in the returned string.
            if (branchId != null)
            {
                var customerResult = JsonConvert.DeserializeObject<UserLoginData>(results);
                return JsonConvert.SerializeObject(customerResult);
            }
            else
                return results;
        }

        public async Task<string> ResetPassword(HubRiseResetPassword resetPasswordModel)
        {
            var results = await commHelper.ServicePost("ResetPassword", resetPasswordModel);
            // Unlike register and update, a failure reply here throws instead of returning a
            // failure value.
            if (results == "-1" || results.Equals("ERROR"))
                throw new System.Exception("I Can not get a response from RalbeFen");
            return results;
        }

    }
}
