/*
 * Two internal version-string constants, with CA1812, the warning for uninstantiated internal
 * classes, silenced around them.
 */
using System.Diagnostics.CodeAnalysis;

#pragma warning disable CA1812
internal class OfficerReports_ProcessedByFody
{
    internal const string FodyVersion = "6.6.4.0";
    internal const string Realm = "10.17.0.0";
}
#pragma warning restore CA1812
