/*
 * A UI field contract with one call to validate and one to reset validation.
 */
namespace OfficerReports.Interfaces
{
    public interface IUiFieldValidator
    {
        void Validate();
        void ResetValidation();
    }
}
