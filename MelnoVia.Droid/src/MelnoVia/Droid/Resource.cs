// The generated Resource class of the MelnoVia.Droid views, which use it without importing CalriRa.Droid; it is the
// head's Resource, whose nested id classes it inherits.
namespace MelnoVia.Droid
{
	public class Resource : CalriRa.Droid.Resource
	{
	}
}
