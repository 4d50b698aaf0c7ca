/*
 * Builds a SetHandler by hand from an expression tree and checks that it writes a field of a
 * target passed as object.
 */
using System.Linq.Expressions;
using System.Reflection;
using Prime31.Reflection;
using Xunit;

namespace IxdaLia.Tests.Framework
{
	public class Prime31ReflectionTests
	{
		class Target
		{
			public int score;
		}

		// Job 23: a SetHandler built over a field sets a boxed value through it.
		[Fact]
		public void SetHandler_SetsAFieldThroughUntypedArguments()
		{
			FieldInfo field = typeof(Target).GetField("score");
			ParameterExpression source = Expression.Parameter(typeof(object), "source");
			ParameterExpression value = Expression.Parameter(typeof(object), "value");
			// The tree casts source to Target and unboxes value to the field's type, so the boxed
			// 42 reaches score, while a value of another type would throw on the cast when called.
			SetHandler set = Expression.Lambda<SetHandler>(
				Expression.Assign(
					Expression.Field(Expression.Convert(source, typeof(Target)), field),
					Expression.Convert(value, field.FieldType)),
				source, value).Compile();
			Target target = new Target();

			set(target, 42);

			Assert.Equal(42, target.score);
		}
	}
}
