/*
 * Declares a delegate that takes a source object and a value, returning nothing.
 */
using System.Linq.Expressions;

namespace Prime31.Reflection
{
	/// <summary>
	/// Both parameters are typed object, so any instance or value fits.
	/// </summary>
	public delegate void SetHandler( object source, object value );

} // namespace Prime31.Reflection
