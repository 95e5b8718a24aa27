/*
 * Sets up logging for the given User whenever it is called.
 */
using OfficerReports.Models.Authentication;

namespace OfficerReports.Interfaces;

public interface ILoggerConfigurator
{
    void ConfigureLogging(User user);
}
