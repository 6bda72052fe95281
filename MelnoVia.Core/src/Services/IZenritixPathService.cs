using Splat;

namespace MelnoVia.Core.Services
{
	/// <summary>
	///     Defines generic API for file/folder management to be used on each platform
	/// </summary>
    public interface IZenritixPathService
    {
		/// <summary>
		/// Returns the native path to the repository.
		/// </summary>
		string GetRepositoryNativePath ();
		void ExtractNativePreinstallData ();
    }
}
