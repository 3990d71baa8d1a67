using Xunit;
using UnityEngine;
public class TableDebugTmp {
	[Fact]
	public void Dbg() {
		TestHost.Fresh(); var l = new System.Collections.Generic.List<string>(); EngineHost.log = l.Add;
		Host.Start("BrokenTable");
		TestHost.Wait(1.5f);
		Host.Execute("tap KingTomb");
		l.AddRange(Host.Look("")); System.IO.File.WriteAllLines("/tmp/table/dbg.txt", l);
	}
}
