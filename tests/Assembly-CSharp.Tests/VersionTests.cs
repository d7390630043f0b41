using System.Threading;
using Xunit;

public class VersionTests
{
	// The version check GETs its page (here from the local server, through the proxy setting) and parses the reply.
	[Fact]
	public void VersionCheckParsesTheReplyIntoTheGameVersion()
	{
		LocalWeb.Reply = "1.25";
		try
		{
			using var g = new Game("Mars");
			// Polls up to 1000 frames because the reply arrives asynchronously; zero means not yet
			// parsed.
			for (int i = 0; i < 1000 && version.gameVersion == 0; i++) { g.Do("frames 1"); Thread.Sleep(2); }
			Assert.Equal(1.25, version.gameVersion);
			Assert.Contains("GET http://www.game-updates.example/version.html HTTP/1.1", LocalWeb.Requests);
		}
		finally { LocalWeb.Reply = "1.0"; }
	}
}
