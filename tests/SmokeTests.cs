using Xunit;

public class SmokeTests : GameTest
{
	[Fact]
	public void MainMenuShows()
	{
		Load("MainMenu");
		Assert.Contains("NEW GAME", Look());
	}
}
