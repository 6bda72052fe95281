/*
 * Read-only point size and font name that describe a font.
 */
namespace MelnoVia.Core.Services
{
    public interface IZenritixFont
    {
        float PointSize { get; }
        string FontName { get; }
    }
}
