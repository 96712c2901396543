// The start: runs the level-1 scene frame by frame with the stick held right and fire held.
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        GameManager gm = Level1.Build();
        Engine.Step(0.02f);
        gm.joystick.Hold(Vector2.right);
        Input.Press(KeyCode.S);
        for (int second = 1; second <= 10; second++)
        {
            Engine.Run(1f);
            GameObject player = GameManager.staticPlayer;
            string where = player != null ? player.transform.position.ToString() : "none";
            System.Console.WriteLine("t=" + second + "s score=" + GameContext.totalScore + " lives=" + GameContext.totalLife
                + " player=" + where + " weaponR=" + GameContext.isBulletR + " gameOver=" + GameContext.gameOver);
        }
    }
}
