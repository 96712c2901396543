/*
 * Spawns the player from its prefab in Start, at posPlayerBorn or, on level 3, at
 * posPlayerBornMap3, and shares itself and the live player through static fields; MinusLife
 * respawns while lives remain and otherwise sets game over.
 */
using UnityEngine;

public class GameManager : MonoBehaviour
{
    public static GameManager Instance;
    public static GameObject staticPlayer;
    public static int numberGunBoss;

    public GameObject player;
    public Transform posPlayerBorn;
    public Vector3 posPlayerBornMap3;
    public EasyJoystick joystick;
    public ObjecPooling objectPooling;
    public SmoothFollowPlayer sfp;
    [HideInInspector]
    public int curLevel;

    void Awake()
    {
        Instance = this;
        // Read in Awake, so curLevel is set before Start picks the spawn point.
        curLevel = GameContext.currentLevel;
    }

    void Start()
    {
        numberGunBoss = FindObjectsOfType<GunBoss2>().Length;
        SpawnPlayer();
    }

    void SpawnPlayer()
    {
        Vector3 position = curLevel == 3 ? posPlayerBornMap3 : posPlayerBorn.position;
        staticPlayer = Instantiate(player, position, Quaternion.identity);
    }

    public void DisableJoystick()
    {
        joystick.enabled = false;
    }

    public void MinusLife()
    {
        GameContext.resetPlayer();
        // A life is spent only to respawn: with totalLife 1 the player comes back with 0 left, and
        // the next call ends the game.
        if (GameContext.totalLife > 0)
        {
            GameContext.totalLife--;
            GameContext.playerDie = false;
            joystick.enabled = true;
            SpawnPlayer();
        }
        else
        {
            GameContext.gameOver = true;
        }
    }
}
