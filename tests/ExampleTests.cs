/*
 * Drives the full level built by Level1.Build, with the stick held right and S pressed, and checks
 * movement, score and the weapon flag; the assembly attribute runs all test classes one after
 * another because they share static game state.
 */
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ExampleTests : SceneTest
{
    [Fact]
    public void PlayerRunsRightShootingAndKillsEnemies()
    {
        GameManager gm = Level1.Build();
        Engine.Step(0.02f);
        gm.joystick.Hold(Vector2.right);
        Input.Press(KeyCode.S);
        Engine.Run(3.5f);
        Assert.True(GameManager.staticPlayer.transform.position.x > 2.5f);
        Assert.Equal(100, GameContext.totalScore);
        Assert.True(GameContext.isBulletR);
    }
}
