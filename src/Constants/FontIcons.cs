/*
 * Font icon glyph strings; Delete holds a single escaped character.
 */
namespace OfficerReports.Constants;

public static class FontIcons
{
    public const string Delete = "\ue900";
}
