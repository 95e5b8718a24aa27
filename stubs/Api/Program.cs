// Stand-in for the OfficerReports back end: a REST API and SignalR hub on 127.0.0.1 that keep their
// data in memory, seeded from seed.json. What one call writes, the next one reads.
using OfficerReports.StubApi;

var url = args.FirstOrDefault(a => a.StartsWith("http")) ?? Environment.GetEnvironmentVariable("OFFICERREPORTS_STUB_URL") ?? "http://127.0.0.1:5080";
var app = StubServer.Create(url);
Console.WriteLine($"Stub back end listening on {url}");
app.Run();
