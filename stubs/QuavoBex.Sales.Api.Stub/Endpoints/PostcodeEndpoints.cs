// Stand-in for the product's backend REST API: the postcode service, answering from the seeded postcodes.
using System.Globalization;
using QuavoBex.Sales.Core.Classes;
using QuavoBex.Sales.Core.ServiceInterfaces;
using QuavoBex.Sales.Core.UIModels;

namespace QuavoBex.Sales.Api.Stub.Endpoints
{
    /// <summary>
    /// GET /api/GetAddressesByPostCode/{postcode}/{systemId}/ gives the postcode's addresses and
    /// GET /api/GetPostcodeGeoCoords/{postcode}/{systemId}/ its coordinates. Case and spaces in the
    /// postcode do not matter; an unknown postcode is 404.
    /// </summary>
    public static class PostcodeEndpoints
    {
        public static void MapPostcodeEndpoints(this WebApplication app)
        {
            app.MapGet("/api/GetAddressesByPostCode/{postCode}/{systemId:int}", (string postCode, StubStore store) =>
            {
                lock (store)
                {
                    var found = Find(store, postCode);
                    return found == null ? Results.NotFound() : StubJson.Reply(found);
                }
            });

            app.MapGet("/api/GetPostcodeGeoCoords/{postCode}/{systemId:int}", (string postCode, StubStore store) =>
            {
                lock (store)
                {
                    var found = Find(store, postCode);
                    if (found == null)
                        return Results.NotFound();
                    return StubJson.Reply(new GeoCoords
                    {
                        Result = GeoCoordResult.Success,
                        Latitude = double.Parse(found.latitude, CultureInfo.InvariantCulture),
                        Longitude = double.Parse(found.longitude, CultureInfo.InvariantCulture)
                    });
                }
            });
        }

        internal static getAddressResponse Find(StubStore store, string postCode)
        {
            var wanted = Normalise(postCode);
            return store.Postcodes.FirstOrDefault(p => Normalise(p.postcode) == wanted);
        }

        /// <summary>
        /// "sw1a 1aa" and "SW1A1AA" both give "SW1A1AA".
        /// </summary>
        private static string Normalise(string postCode)
        {
            return string.Concat((postCode ?? "").Where(c => !char.IsWhiteSpace(c))).ToUpperInvariant();
        }
    }
}
