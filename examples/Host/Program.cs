// Starts the app as the phone would, against the back end the app's settings name
// (OFFICERREPORTS_API_URL, the stub server on this machine by default), and prints the page it shows.
using OfficerReports.Host;

var dataDirectory = args.FirstOrDefault() ?? Path.Combine(Path.GetTempPath(), "OfficerReports.Host");
var phone = PhoneHost.Start(dataDirectory);
Console.WriteLine($"App data: {dataDirectory}");
Console.WriteLine($"Showing: {phone.CurrentPage.GetType().FullName}");
