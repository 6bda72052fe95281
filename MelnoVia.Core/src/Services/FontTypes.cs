/*
 * MAXCOUNT equals the number of font types declared before it, which is three.
 */
namespace MelnoVia.Core.Services
{
    public enum FontTypes : int { BodyFont = 0, HeaderFont, CustomPageFont, MAXCOUNT }
}
