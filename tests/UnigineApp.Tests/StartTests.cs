/*
 * Runs the game's Main until a Quitter calls Engine.Quit on its fifth update, after a single Init.
 */
using Unigine;
using Xunit;

public class StartTests : EngineTest
{
	[Fact]
	public void MainRunsTheEngineLoopUntilQuit()
	{
		Quitter quitter = Add<Quitter>(Make<NodeDummy>("quitter"));
		quitter.frames = 5;

		RunMain();

		Assert.Equal(1, quitter.inits);
		Assert.Equal(5, quitter.updates);
	}
}
