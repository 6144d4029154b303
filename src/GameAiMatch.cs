/*
 * Plain settings record for AI matching; normPlayProb (0.6) and the shot interval bounds (10 to
 * 12) are its only fields with defaults.
 */
using UnityEngine;

public class GameAiMatch
{
    public int id;
    public float minScore;
    public float maxScore;
    public int needIntegration;
    public int grow;
    public float diffcultResistance;
    public int minEvaluate;
    public float normPlayProb = 0.6f;
    public float minShootInterval = 10f;
    public float maxShootInterval = 12f;
    public float reWinRate;
}
