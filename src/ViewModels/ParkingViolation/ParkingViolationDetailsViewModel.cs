/*
 * Holds one parking violation record for the details page and raises a change notice when it is
 * set, so bound fields refresh. Initialize only sets the header.
 */
using OfficerReports.Models.ParkingViolation;
using OfficerReports.Resources.Strings;
using OfficerReports.ViewModels.Base;

namespace OfficerReports.ViewModels.ParkingViolation;

public class ParkingViolationDetailsViewModel : ViewModelBase
{
    private ParkingViolationRecord _parkingViolationRecord;

    public ParkingViolationRecord ParkingViolationRecord
    {
        get => _parkingViolationRecord;
        set { _parkingViolationRecord = value; RaisePropertyChanged(() => ParkingViolationRecord); }
    }

    public override Task InitializeAsync(IDictionary<string, object> query)
    {
        HeaderTitle = AppResource.Parking_Violation_Details;
        return base.InitializeAsync(query);
    }
}
