/*
 * Named glyphs of the Font Awesome icon font, each a one-character string that shows as an icon in
 * a label using that font.
 */
namespace OfficerReports.Views;

/// <summary>
/// Glyphs of the Font Awesome icon font the site menu draws its icons with.
/// </summary>
public static class FontAwesomeIcons
{
    /// <summary>
    /// Because these are const, each value is copied into the code that uses it when that code is
    /// compiled. A changed value therefore reaches other assemblies only after they are rebuilt.
    /// Each value must match the glyph the font holds for that icon, or a different icon, or none,
    /// is drawn.
    /// </summary>
    public const string AngleRight = "\uf105";
    public const string ArrowsRotate = "\uf021";
    public const string Bars = "\uf0c9";
    public const string Binoculars = "\uf1e5";
    public const string BookOpen = "\uf518";
    public const string Calendar = "\uf133";
    public const string Clipboard = "\uf328";
    public const string ClipboardList = "\uf46d";
    public const string Clock = "\uf017";
    public const string Comments = "\uf086";
    public const string FileLines = "\uf15c";
    public const string Folders = "\uf660";
    public const string Gavel = "\uf0e3";
    public const string Hammer = "\uf6e3";
    public const string IdCard = "\uf2c2";
    public const string LightbulbOn = "\uf672";
    public const string ListCheck = "\uf0ae";
    public const string Person = "\uf183";
    public const string RightFromBracket = "\uf2f5";
    public const string Scroll = "\uf70e";
    public const string Temperature3 = "\uf2c8";
    public const string TruckRampBox = "\uf4de";
    public const string Umbrella = "\uf0e9";
    public const string UserShield = "\uf505";
}
