using MelnoVia.Core.Models;

namespace MelnoVia.Core.Services
{
    /// <summary>
    ///     Generic handling for various things like fonts, the UI and so on
    /// </summary>
    public interface IZenritixConfigurationService
    {
        string CurrentZenritixGuid {get; set;}
		/// <summary>
		/// This property has a getter only.
		/// </summary>
		ZenritixSummary CurrentZenritixSummary {get;}
    }
}
