using UnityEngine;
using Xunit;
namespace Game.Tests
{
	public class MultiplayerTmpProbe
	{
		[Fact]
		public void Probe()
		{
			World.Fresh();
			string all = "";
			Application.RegisterLogCallback((t, s, type) => { if (type == LogType.Exception || type == LogType.Error) all += t + "\n" + s + "\n"; });
			Scenes.Register();
			Application.LoadLevel("Splash");
			EngineLoop.Run(20f);
			Assert.Equal("", all);
		}
	}
}
