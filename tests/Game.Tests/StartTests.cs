using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void StartReachesTheMenuWithTheHeadersWritten()
	{
		Play.StartToMenu();
		IM im = Play.One<IM>();
		Assert.Equal("0001000", im.money.text);
		Assert.Equal("0000050", im.diamonds.text);
		Assert.Empty(EngineHost.Errors);
	}
}
