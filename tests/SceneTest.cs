using UnityEngine;

/// <summary>Each test starts from an empty scene and a new game.</summary>
public abstract class SceneTest
{
    protected GameManager gm;

    protected SceneTest()
    {
        Engine.Reset();
        GameContext.ResetRound();
        GameContext.disableObj = false;
        GameContext.countTriggerBoxEnemyLoopFollowPos = 0;
        GameContext.countTriggerBoxSpawOneEnm = 0;
        Random.InitState(1);
    }

    /// <summary>The level's world with the player spawned; the joystick and pool come with it.</summary>
    protected ControlPlayer Spawn(int level = 1)
    {
        gm = Level1.World(level);
        Engine.Step(0.02f);
        return ControlPlayer.Instance;
    }

    protected static bool Playing(Component c, string state)
    {
        return c.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName(state);
    }

    protected static GameObject Trigger(string tag, float x, float y, float width = 0.5f, float height = 3f)
    {
        GameObject go = Level1.Make(tag, x, y);
        go.tag = tag;
        Level1.Box(go, width, height, true);
        return go;
    }
}
