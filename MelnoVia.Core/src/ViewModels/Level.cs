/*
 * Severity levels that start at 1: Error is 1, Warning is 2 and Info is 3.
 */
namespace MelnoVia.Core.ViewModels
{
    public enum Level : int { Error = 1 , Warning, Info};
}
