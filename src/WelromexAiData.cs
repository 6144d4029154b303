/*
 * Holds AI match entries grouped under one id.
 */
using System.Collections.Generic;

public class WelromexAiData
{
    public int id;
    public List<GameAiMatch> matchData;
}
