using System;
using System.IO;
using System.Runtime.CompilerServices;
using Xunit;

// The engine stand-in and the game keep static state: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace IxdaLia.Tests
{
	/// <summary>
	/// Points the settings at this run's own folder before any test runs: save data in a fresh
	/// temporary folder, no Facebook file, and every web request at 127.0.0.1.
	/// </summary>
	static class TestSetup
	{
		public static readonly string DataFolder = Path.Combine(Path.GetTempPath(), "ixdalia-tests-" + Guid.NewGuid().ToString("N"));

		[ModuleInitializer]
		internal static void Initialize()
		{
			Directory.CreateDirectory(DataFolder);
			Environment.SetEnvironmentVariable("IXDALIA_DATA", DataFolder);
			Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:9");
			Environment.SetEnvironmentVariable("https_proxy", "http://127.0.0.1:9");
		}
	}
}
