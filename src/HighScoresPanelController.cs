/*
 * Fills a scrollable high-score panel. AddEntry instantiates the entry prefab, sets its values,
 * parents it under panelContent and records it in Entries. Clear destroys every recorded entry and
 * empties the list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HighScoresPanelController : MonoBehaviour {

    public GameObject HighScoresEntryPrefab;
    public GameObject panelContent;
    public Scrollbar scrollbar;

    private List<GameObject> _entries = new List<GameObject>();

    public HighScoresPanelController()
    {
    }

    private List<GameObject> Entries
    {
        get
        {
            return _entries;
        }
        set
        {
            _entries = value;
        }
    }

    public void Clear()
    {
        foreach (GameObject entry in Entries)
        {
            GameObject.Destroy(entry);
        }
        Entries.Clear();
    }

    public void AddEntry(int rank, string name, int score)
    {
        GameObject newEntry = Instantiate(HighScoresEntryPrefab);
        HighScoresEntry entry = newEntry.GetComponent<HighScoresEntry>();
        // These are assigned right after Instantiate, before the entry's Start runs, so Start
        // displays them.
        entry.Rank = rank;
        entry.Name = name;
        entry.Score = score;

        newEntry.transform.SetParent(panelContent.transform);
        // SetParent keeps the world transform by default, which can leave the entry scaled by its
        // parent, so the local scale is reset to 1.
        newEntry.transform.localScale = new Vector3(1, 1, 1);
        Entries.Add(newEntry);

        // Scroll down
        scrollbar.value = 1.0f;
    }

}
