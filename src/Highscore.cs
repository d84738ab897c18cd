/*
 * Holds one score entry: a player name, a score and an integer country value.
 */
using UnityEngine;

public struct Highscore{
    public string username;
    public int score;
    public int country;

    public Highscore(string _username,int _score,int _country){
        username = _username;
        country = _country;
        score = _score;
    }
        
}
