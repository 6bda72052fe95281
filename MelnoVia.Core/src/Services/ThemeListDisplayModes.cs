/*
 * Two list display modes: Default is 0 and Alternate is 1.
 */
namespace MelnoVia.Core.Services
{
    public enum ThemeListDisplayModes : int
    {
        Default = 0,
        Alternate
    }
}
