/*
 * Adds points to GameContext's shared total; reached through current.
 */
using UnityEngine;

public class ScoreManager : MonoBehaviour
{
    public static ScoreManager current;

    void Awake()
    {
        current = this;
    }

    public void AddScore(int score)
    {
        GameContext.totalScore += score;
    }
}
