using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class DeathScreenTests {
	[Fact]
	public void Explore() {
		TestHost.Fresh();
		TestHost.Load("CrowsLanding");
		Host.Execute("wait 5");
		Host.Execute("tap");
		Host.Execute("wait 3");
		StatisticsManager.waveManager.TakeDamage();
		Host.Execute("wait 5");
		foreach (string s in TestHost.Look("")) if (!s.EndsWith("(shown)") || s.Contains("Button") || s.Contains("High")) Console.WriteLine("L " + s);
	}
}
