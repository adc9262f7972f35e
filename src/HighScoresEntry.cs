/*
 * Displays one high-score row: Rank, Score and Name must be set before Start runs, which writes
 * them into the Text fields with the rank prefixed by "#".
 */
using UnityEngine;
using UnityEngine.UI;

public class HighScoresEntry : MonoBehaviour {

    public int Rank;
    public int Score;
    public string Name;

    public Text textRank;
    public Text textScore;
    public Text textName;

    public HighScoresEntry()
    {
    }

    public void Start()
    {
        textRank.text = "#" + Rank;
        textScore.text = Score.ToString();
        textName.text = Name;
    }
	
}
