using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A test of the game as a person runs it: a data folder of its own, the testers list asked of a
/// closed port on this machine (so boot does not wait on the network), and the example's host.
/// </summary>
public abstract class HostTest : IDisposable
{
	protected readonly string folder = Directory.CreateTempSubdirectory("game").FullName;
	protected Host host;

	protected HostTest()
	{
		Environment.SetEnvironmentVariable(Application.DataPathVariable, folder);
		Environment.SetEnvironmentVariable("WWW_HOST", "127.0.0.1:1");
		EngineHost.Reset();
	}

	public void Dispose()
	{
		EngineHost.Reset();
		Directory.Delete(folder, true);
	}

	protected void Boot()
	{
		host = new Host();
		host.Boot();
	}

	protected void Tap(params string[] names) { foreach(string name in names) Assert.True(host.Tap(name), name); }
}
