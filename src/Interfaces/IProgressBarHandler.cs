/*
 * A progress bar contract: read Progress, set it, and set a message.
 */
namespace OfficerReports.Interfaces
{
    public interface IProgressBarHandler
    {
        double Progress { get; }
        void SetProgress(double progress);
        void SetMessage(string message);
    }
}
