/*
 * Tests BHTwitter posting through postStatusUpdate, which logs in when needed and then posts. The
 * result comes through its success or error callback before the call returns. The length limit is
 * lower when an image is attached. Initializing with empty keys makes both posting and login fail.
 */
using DaldeVel;
using Xunit;

namespace IxdaLia.Tests.Framework
{
	public class TwitterTests : FrameworkTestBase
	{
		/// <summary>
		/// Wraps both postStatusUpdate overloads and returns what the callback set: "posted" or the
		/// error text. Null means no callback ran before the call returned.
		/// </summary>
		static string Post(string text, byte[] image = null)
		{
			string result = null;
			if (image == null)
			{
				BHTwitter.Singleton.postStatusUpdate(text, () => result = "posted", error => result = error);
			}
			else
			{
				BHTwitter.Singleton.postStatusUpdate(text, "shot.png", image, () => result = "posted", error => result = error);
			}
			return result;
		}

		// Job 17: a post logs in first, then goes out.
		[Fact]
		public void Post_LogsInThenPosts()
		{
			BHTwitter.Singleton.Initialize("key", "secret");
			Assert.False(BHTwitter.Singleton.isLogedIn());

			// The first post logs in on its own.
			Assert.Equal("posted", Post("I scored 120!"));

			Assert.True(BHTwitter.Singleton.isLogedIn());
			Assert.Contains("Twitter: postUpdate(I scored 120!)", Output);
		}

		// Texts under 140 characters, or under 100 with an image.
		[Theory]
		[InlineData(139, false, "posted")]
		[InlineData(140, false, "updateGreaterThanPossible")]
		[InlineData(99, true, "posted")]
		[InlineData(100, true, "updateGreaterThanPossible")]
		public void Post_KeepsToTheLengthLimits(int length, bool withImage, string result)
		{
			BHTwitter.Singleton.Initialize("key", "secret");

			// The image bytes are arbitrary, since only their presence picks the image overload
			// and the lower limit. Lengths 139 and 99 pass, while 140 and 100 fail.
			Assert.Equal(result, Post(new string('a', length), withImage ? new byte[] { 1, 2, 3 } : null));
			// A post rejected for length prints no post line.
			Assert.Equal(result == "posted", Output.Exists(line => line.StartsWith(withImage ? "Twitter: postUpdateWithImage(" : "Twitter: postUpdate(")));
		}

		[Fact]
		public void Post_FailsWhenTheLoginFails()
		{
			BHTwitter.Singleton.Initialize("", "");
			string failed = null;

			Assert.Equal("Twitter is not initialized", Post("hello"));
			BHTwitter.Singleton.login("user", "password", name => Assert.Fail(name), error => failed = error);

			Assert.Equal("Twitter is not initialized", failed);
			Assert.False(BHTwitter.Singleton.isLogedIn());
		}
	}
}
