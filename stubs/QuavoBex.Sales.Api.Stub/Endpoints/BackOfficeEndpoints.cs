// Stand-in for the product's backend REST API: the back office's sign-in, its systems and their settings.
using System.Globalization;
using AutoMapper;
using Newtonsoft.Json.Linq;
using QuavoBex.Sales.Core.Classes;
using QuavoBex.Sales.Core.Dtos;
using QuavoBex.Sales.Core.Models;

namespace QuavoBex.Sales.Api.Stub.Endpoints
{
    /// <summary>
    /// Users/AuthenticateBackOfficeUser ({"username", "password"} body: the result and a signed JWT,
    /// or a refusal), Systems/GetPosSystems, GetSystemDataByID and UpdateSystemData (a name is
    /// required), Settings/GetSettingListBySystemId (hidden ones left out), GetSettingBySettingId
    /// and UpdateSettingAsync (the value of a setting that is not read-only, checked against its
    /// data type).
    /// </summary>
    public static class BackOfficeEndpoints
    {
        public static void MapBackOfficeEndpoints(this RouteGroupBuilder system)
        {
            system.MapPost("/Users/AuthenticateBackOfficeUser", async (HttpRequest request, StubStore store) =>
            {
                var login = await StubJson.ReadAsync<JObject>(request);
                var email = (string)login?["username"];
                lock (store)
                {
                    var user = store.BackOfficeUsers.FirstOrDefault(u => string.Equals(u.Email, email?.Trim(), StringComparison.OrdinalIgnoreCase));
                    if (user == null || !StubStore.PasswordMatches((string)login["password"], user.Password))
                        return StubJson.Reply(Tuple.Create(new AuthResult { Message = "The email or password is not correct." }, (AuthResponse)null));
                    return StubJson.Reply(Tuple.Create(new AuthResult { Success = true }, StubStore.Bearer(store.BackOfficeToken(user))));
                }
            });

            system.MapGet("/Systems/GetPosSystems", (StubStore store, IMapper mapper) =>
            {
                lock (store)
                {
                    return StubJson.Reply(mapper.Map<List<PosSystemDto>>(store.Systems.OrderBy(s => s.Name)));
                }
            });

            system.MapGet("/Systems/GetSystemDataByID", (int systemId, StubStore store) =>
            {
                lock (store)
                {
                    var stored = store.Systems.FirstOrDefault(s => s.SystemID == systemId);
                    return stored == null ? Results.NotFound() : StubJson.Reply(stored);
                }
            });

            system.MapPost("/Systems/UpdateSystemData", async (int systemId, HttpRequest request, StubStore store) =>
            {
                var sent = await StubJson.ReadAsync<PosSystem>(request);
                if (string.IsNullOrWhiteSpace(sent?.Name))
                    return Refuse("A system needs a name.");
                lock (store)
                {
                    var stored = store.Systems.FirstOrDefault(s => s.SystemID == systemId);
                    if (stored == null)
                        return Results.NotFound();
                    stored.Name = sent.Name.Trim();
                    return StubJson.Reply(stored);
                }
            });

            system.MapGet("/Settings/GetSettingListBySystemId", (int systemId, StubStore store) =>
            {
                lock (store)
                {
                    return StubJson.Reply(store.Settings.Where(s => s.SystemId == systemId && !s.IsHidden).OrderBy(s => s.SettingName).Select(Dto).ToList());
                }
            });

            system.MapGet("/Settings/GetSettingBySettingId", (int systemId, int settingId, StubStore store) =>
            {
                lock (store)
                {
                    var stored = store.Settings.FirstOrDefault(s => s.SystemId == systemId && s.SettingID == settingId);
                    return stored == null ? Results.NotFound() : StubJson.Reply(Dto(stored));
                }
            });

            system.MapPost("/Settings/UpdateSettingAsync", async (int systemId, HttpRequest request, StubStore store) =>
            {
                var sent = await StubJson.ReadAsync<Setting>(request);
                lock (store)
                {
                    var stored = store.Settings.FirstOrDefault(s => s.SystemId == systemId && s.SettingID == sent?.SettingID);
                    if (stored == null)
                        return Results.NotFound();
                    if (stored.IsReadOnly)
                        return Refuse($"{stored.SettingName} is read-only.");
                    if (!FitsDataType(sent.SettingValue, stored.DataType))
                        return Refuse($"{stored.SettingName} takes a value of type {stored.DataType}.");
                    stored.SettingValue = sent.SettingValue;
                    return Results.Ok();
                }
            });
        }

        /// <summary>
        /// A 400 reply whose text the client gives as its exception's message.
        /// </summary>
        internal static IResult Refuse(string message)
        {
            return Results.Text(message, "text/plain", null, StatusCodes.Status400BadRequest);
        }

        /// <summary>
        /// A reply of success and a message, as a key-value pair.
        /// </summary>
        internal static IResult Answer(bool success, string message)
        {
            return StubJson.Reply(new KeyValuePair<bool, string>(success, message));
        }

        private static SettingsDto Dto(Setting setting)
        {
            return new SettingsDto
            {
                SettingId = setting.SettingID,
                SystemId = setting.SystemId,
                CountryId = setting.CountryId,
                BranchId = setting.BranchId,
                SettingName = setting.SettingName,
                SettingValue = setting.SettingValue,
                IsHidden = setting.IsHidden,
                IsReadOnly = setting.IsReadOnly,
                DataType = setting.DataType,
                DisplayText = setting.DisplayText,
                CategoryId = setting.SettingCategoryID
            };
        }

        /// <summary>
        /// True when the value reads as the setting's type: "bool", "int" or "decimal"; any text
        /// fits other types.
        /// </summary>
        private static bool FitsDataType(string value, string dataType)
        {
            switch (dataType?.ToLowerInvariant())
            {
                case "bool":
                    return bool.TryParse(value, out _);
                case "int":
                    return int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out _);
                case "decimal":
                    return decimal.TryParse(value, NumberStyles.Number, CultureInfo.InvariantCulture, out _);
                default:
                    return value != null;
            }
        }
    }
}
