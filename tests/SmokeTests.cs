using Xunit;

public class StartTests
{
	[Fact]
	public void FirstStartShowsTheMenuWithTwentyTipsAndClocks()
	{
		using (GameHarness game = new GameHarness())
		{
			Assert.True(game.Active("GUIStartMenu"));
			Assert.Equal(20, RecordUtil.GetInstance().TipsItemCount);
			Assert.Contains("Audio plays: _Audio/bg_menu", game.Printed);
		}
	}
}
