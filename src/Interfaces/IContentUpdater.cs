/*
 * A callback contract for types that are told when content updates.
 */
namespace OfficerReports.Interfaces;

public interface IContentUpdater
{
    void OnContentUpdate();
}
