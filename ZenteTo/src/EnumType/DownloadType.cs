/*
 * Names the download kinds 0 to 2, with GRF, LABELS and AUTOFORM as aliases for them.
 */
namespace ZenteTo.EnumType
{
    /// <summary>
    /// Download type.
    /// </summary>
    public enum DownloadType
    {
        Bitmaps = 0,
        Template,
        AutoTemplate,
        GRF = Bitmaps,
        LABELS = Template,
        AUTOFORM = AutoTemplate
    }
}
