using System.IO;
using System.Runtime.CompilerServices;
using UnityEngine;

// The engine stand-in keeps one global scene, clock and PlayerPrefs: tests run one at a time,
// with the player's data in a folder of their own.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	static class TestSetup
	{
		[ModuleInitializer]
		internal static void Init()
		{
			EngineLoop.DataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + System.Environment.ProcessId);
		}
	}
}
