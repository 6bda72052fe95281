// The Resource class the SharedProject.Droid files see (before Splat.Resource): the head's, whose nested id classes it
// inherits.
namespace SharedProject.Droid
{
	public class Resource : CalriRa.Droid.Resource
	{
	}
}
