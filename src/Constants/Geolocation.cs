/*
 * Holds the factor for converting meters into feet.
 */
namespace OfficerReports.Constants;

public class Geolocation
{
    public const double MetersToFeet = 3.28084;
}
