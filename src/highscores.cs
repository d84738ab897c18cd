using System.Collections.Generic;
using Firebase.Database;
using Firebase.Extensions;
using UnityEngine;

/// <summary>
/// Downloads the world highscore board that GameManager.UpdateHighScore writes under highscoreU
/// (score = MMR, data = SimpleInfo JSON) and hands it, best first, to the DisplayHighscores on the
/// same object. A failed read leaves the panel as it was.
/// </summary>
public class highscores : MonoBehaviour
{
    public void DownloadHighscores()
    {
        GameManager.instance.getDBRmessage().Child("highscoreU").OrderByChild("score").LimitToLast(100).GetValueAsync().ContinueWithOnMainThread(task =>
        {
            if (task.IsFaulted || !task.IsCompleted)
                return;
            List<Highscore> list = new List<Highscore>();
            // The query answers in ascending score order, so each entry goes to the front.
            foreach (DataSnapshot child in task.Result.Children)
            {
                SimpleInfo info = JsonUtility.FromJson<SimpleInfo>(child.Child("data").Value.ToString());
                list.Insert(0, new Highscore(info.name, int.Parse(child.Child("score").Value.ToString()), info.country));
            }
            GetComponent<DisplayHighscores>().OnHighscoreDownload(list.ToArray());
        });
    }
}
