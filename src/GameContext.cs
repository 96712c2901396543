/*
 * Holds static game-wide state shared by the scripts: weapon flags, player fire rate, lives,
 * score, level, pause and win or lose flags, trigger-box counters and PlayerPrefs key names. Three
 * reset methods clear different scopes. resetPlayer clears the player's weapons, ResetRound clears
 * the flags of one round while keeping lives and score, and ResetGame sets up a fresh game with
 * full lives and zero score.
 */
using UnityEngine;

public class GameContext
{
    public const int LIFE = 2;
    public const float FIRE_RATE = 0.2f;
    public const float FIRE_RATE_BULLET_R = 0.15f;
    public static float fireRatePlayer = FIRE_RATE;
    public static int totalLife = LIFE;
    public static int numberPlayContinue = 2;
    public static bool isReady = true;
    /// <summary>
    /// PlayerPrefs keys. Existing saves are read by these exact strings.
    /// </summary>
    public const string stateSound = "statesound";
    public const string stateMusic = "statemusic";
    public const string highScore = "hightscore";
    // Vu khi
    public const int BULLET_R = 1;
    public const int BULLET_M = 2;
    public const int BULLET_L = 3;
    public const int BULLET_S = 4;
    public const int BULLET_F = 5;
    public const int BULLET_B = 6;
    public static bool isBulletR;
    public static bool isBulletM;
    public static bool isBulletS;
    public static bool isBulletL;
    public static bool isBulletF;
    public static bool isBulletB;
    public static float speedBulletPlayer = 6f;
    // game state
    public static bool playerDie;
    public static bool isCompleteLevel;
    public static bool isShowDialog;
    public static bool disableObj;
    // Vi tri kichs hoat trigger box
    public static int countTriggerBoxItemPower;
    public static int countTriggerBoxEnemyLoop;
    public static int countTriggerBoxEnemyLoopLeftRight;
    public static int countTriggerBoxEnemyLoopFollowPos;
    public static int countTriggerBoxSpawOneEnm;
    // Stage
    public static int currentLevel = 1;
    public const string stage1 = "Jungle";
    public const string stage2 = "Base1";
    public const string stage3 = "WaterFall";
    public const string maxStage = "Next map is coming soon";
    public static int totalScore;
    public static bool gameOver;
    public static bool gameWin;
    public static bool isPause;
    public static bool isEnableBoss;
    public static int numberEnmCircle;
    public static bool bossIsLive;
    public static void resetPlayer()
    {
        isBulletR = false;
        isBulletM = false;
        isBulletS = false;
        isBulletL = false;
        isBulletF = false;
        isBulletB = false;
        fireRatePlayer = FIRE_RATE;
        // Leaves isReady false, which makes GunBoss2 hold its fire; in this class only ResetGame
        // sets it back to true.
        isReady = false;
    }
    public static void ResetGame()
    {
        // Unlike ResetRound, this also restores lives, score and two trigger-box counters, but it
        // leaves currentLevel unchanged.
        isReady = true;
        gameOver = false;
        gameWin = false;
        isPause = false;
        playerDie = false;

        totalLife = LIFE;
        bossIsLive = false;
        isShowDialog = false;
        countTriggerBoxItemPower = 0;
        countTriggerBoxEnemyLoop = 0;
        totalScore = 0;
        numberEnmCircle = 0;
    }
    public static void ResetRound()
    {
        gameOver = false;
        gameWin = false;
        isPause = false;
        playerDie = false;
        bossIsLive = false;
        isCompleteLevel = false;
        isShowDialog = false;
        numberEnmCircle = 0;
        // Clears the shared gun counter that GunBoss2 decrements to decide when boss2 appears.
        GameManager.numberGunBoss = 0;
    }
    public static void SetGameWin()
    {
        gameWin = true;
        // Winning advances the level, which EnemyShooting reads to widen its firing range on level
        // 3.
        currentLevel++;
    }
}
