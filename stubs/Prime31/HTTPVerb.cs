// Stands in for Prime31's HTTPVerb: the kind of a REST request.
namespace Prime31
{
	public enum HTTPVerb
	{
		GET,
		POST
	}
}
