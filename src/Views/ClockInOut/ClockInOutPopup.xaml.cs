/*
 * Holds the clock-in and clock-out comment texts shown by the popup, raising a property-change
 * notification whenever either is set.
 */
namespace OfficerReports.Views.ClockInOut;

public partial class ClockInOutPopup
{
    #region -- Private members --

    string _inComment;
    string _outComment;

    #endregion

    #region -- Constructor --

    public ClockInOutPopup(string inComment, string outComment)
    {
        // The view is built before the two properties are assigned, so their notifications are
        // raised on an initialized view.
        InitializeComponent();
        InComment = inComment;
        OutComment = outComment;
    }

    #endregion

    #region -- Public properties --

    public string InComment
    {
        get => _inComment;
        set
        {
            _inComment = value;
            OnPropertyChanged();
        }
    }

    public string OutComment
    {
        get => _outComment;
        set
        {
            _outComment = value;
            OnPropertyChanged();
        }
    }

    #endregion
}
