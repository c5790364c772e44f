// Stand-in for the product's backend REST API: serves on http://127.0.0.1:5080, or on the URL given as the first argument.
using QuavoBex.Sales.Api.Stub;

await using var stub = await StubServer.StartAsync(args.Length > 0 ? args[0] : StubServer.DefaultUrl);
Console.WriteLine($"Stub backend API listening on {stub.BaseUrl} (Ctrl+C to stop)");
// The keys are signed with a key drawn at this start, so they hold until the stand-in stops.
foreach (var branch in stub.Store.Branches)
    Console.WriteLine($"Back-office key of branch {branch.BranchID} ({branch.Name}, system {branch.SystemID}): {stub.Store.EncodeBranch(branch.BranchID)}");
await stub.WaitForShutdownAsync();
