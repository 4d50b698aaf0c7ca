using System.Collections;
using DaldeVel;
using DaldeVel.JSONParser;
using DaldeVel.Manager;
using UnityEngine;
using Xunit;

namespace IxdaLia.Tests.Framework
{
	public class ConstantsTests : FrameworkTestBase
	{
		const string Json = "{'a':{'b':[{'c':2.0},'7',true,{'d.e':3}]},'x.y':5,'f':2.5,'s':'text','big':4000000000,'t':'SINE'}";

		static Hashtable Table()
		{
			return Json.Replace('\'', '"').hashtableFromJson();
		}

		// Job 10: the constants files under Resources/Constants, read by file and dotted path.
		[Fact]
		public void ConstantsManager_ReadsTheConstantsFilesByDottedPath()
		{
			DaldeVelConstantsManager constants = DaldeVelConstantsManager.Singleton;

			Assert.Equal(2f, constants.Height);
			Assert.Equal(960 * 2f / 640, constants.Width);
			Assert.Equal(20, constants.GetElement<int>("saga", "life.rechargeTimes.2"));
			Assert.Equal("worlds.beach", constants.GetElement<string>("levels", "worlds.1.name"));
			Assert.Equal(3, constants.GetElement<ArrayList>("levels", "worlds.1.levels").Count);
			Assert.Equal("EXAMPLEFLURRYKEY0000", constants.GetElement<string>("BHFlurry", "ANDROID.ID"));
			Assert.NotNull(constants.GetElement<Hashtable>("item"));
			Assert.True(constants.Contains("plugins", "Facebook.Feed.Link"));
			Assert.True(constants.Contains("one_dialog"));
			Assert.False(constants.Contains("saga", "life.none"));
			Assert.Null(constants.GetElement<string>("nofile", "a"));
		}

		[Fact]
		public void ConstantsManager_VectorsAndColoursReadTheirParts()
		{
			DaldeVelConstantsManager constants = DaldeVelConstantsManager.Singleton;
			constants.Data["look"] = "{\"spot\":{\"x\":1,\"y\":-2.5,\"z\":3},\"tint\":{\"r\":1,\"g\":0.5,\"b\":0,\"a\":0.2}}".hashtableFromJson();
			try
			{
				Assert.Equal(new Vector3(1f, -2.5f, 3f), constants.GetVector("look", "spot"));
				// Alpha is not read: colours are opaque.
				Assert.Equal(new Color(1f, 0.5f, 0f, 1f), constants.GetColor("look", "tint"));
				Assert.Equal(Vector3.zero, constants.GetVector("look", "none"));
			}
			finally
			{
				constants.Data.Remove("look");
			}
		}

		[Theory]
		[InlineData("a.b.0.c", 2)]      // a parsed 2.0 read as int
		[InlineData("a.b.1", 7)]        // text read as a number
		[InlineData("a.b.2", 1)]        // true read as a number
		[InlineData("a.b.3.d.e", 3)]    // a key holding a dot, inside a list
		[InlineData("x.y", 5)]          // a top-level key holding a dot
		[InlineData("f", 2)]            // 2.5 converted to int
		[InlineData("a.b.4", 0)]        // past the end of a list
		[InlineData("a.b.-1", 0)]       // no negative indexes
		[InlineData("a.b.c", 0)]        // a name on a list
		[InlineData("s", 0)]            // text that is no number
		[InlineData("s.0", 0)]          // walking into text
		[InlineData("big", 0)]          // too big for an int
		[InlineData("missing", 0)]
		[InlineData("", 0)]
		public void GetElement_IntByDottedPath(string path, int expected)
		{
			Assert.Equal(expected, Table().GetElement<int>(path));
		}

		[Theory]
		[InlineData("a.b.3.d.e", true)]
		[InlineData("x.y", true)]
		[InlineData("a.b.1", true)]
		[InlineData("a.b.4", false)]
		[InlineData("a.x", false)]
		[InlineData("x", false)]
		public void ContainsElement_FollowsTheSamePaths(string path, bool expected)
		{
			Assert.Equal(expected, Table().ContainsElement(path));
		}

		[Fact]
		public void GetElement_ConvertsToTheTypeAsked()
		{
			Hashtable table = Table();

			Assert.Equal(2.5, table.GetElement<double>("f"));
			Assert.Equal(4000000000L, table.GetElement<long>("big"));
			Assert.Equal("2.5", table.GetElement<string>("f"));
			Assert.True(table.GetElement<bool>("a.b.2"));
			Assert.Equal(Mimeria.Terrain.FunctionType.SINE, table.GetElement<Mimeria.Terrain.FunctionType>("t"));
			Assert.Same(table["a"], table.GetElement<Hashtable>("a"));
			Assert.Null(table.GetElement<ArrayList>("s"));
			Assert.Equal(7, table.GetElement<ArrayList>("a.b").GetElement<int>("1"));
		}
	}
}
