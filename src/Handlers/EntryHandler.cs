/*
 * Subclasses the MAUI entry handler and adds no behavior of its own.
 */
using Microsoft.Maui.Handlers;
using Microsoft.Maui.Platform;

namespace OfficerReports.Handlers;

public class EntryHandler: Microsoft.Maui.Handlers.EntryHandler
{
    public EntryHandler()
    {
    }
    
}
