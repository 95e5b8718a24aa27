/*
 * Tracks a validity flag per field in a dictionary the caller supplies. An optional UI validator
 * is asked to validate or reset the visible fields.
 */
using OfficerReports.Interfaces;

namespace OfficerReports.Helpers;

public class ValidationHelper
{
    private readonly ObservableDictionary<string, bool> _isValid;

    public ValidationHelper(ObservableDictionary<string, bool> isValid)
    {
        _isValid = isValid;
    }

    public IUiFieldValidator UiFieldValidator { private get; set; }
    
    public void AddField(string fieldName)
    {
        // New fields start invalid, so Validate fails until something sets them to true.
        _isValid[fieldName] = false;
    }
    
    public void AddField(string fieldName, bool isValid)
    {
        _isValid[fieldName] = isValid;
    }

    public bool Validate()
    {
        UiFieldValidator?.Validate();
        
        // True only when every flag is true. With no fields registered it returns true.
        return _isValid.Aggregate(true, (current, item) => current && item.Value);
    }
    
    public void Reset()
    {
        UiFieldValidator?.ResetValidation();
    }
}
