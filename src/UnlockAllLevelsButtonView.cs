/*
 * Debug button that marks every level completed, sets gold and gems to fixed values, saves, then
 * reloads the active scene.
 */
using UnityEngine;
using UnityEngine.UI;
using PofyTools;
using UnityEngine.SceneManagement;

public class UnlockAllLevelsButtonView : ButtonView
{
    protected override void Awake ()
    {
        gameObject.SetActive(false);
    }

    protected override void OnClick()
    {
        foreach( var levelPair in PersistantData.Data.levels )
        {
            levelPair.Value.completed = 1;
        }

        PersistantData.Data.gold = 1000000;
        PersistantData.Data.gems = 1000;

        // Saving before the reload keeps the new values, because the scene rebuild then reads them
        // back from persistent data.
        PersistantData.Data.Save();

        GlobalEventManager.Events.requestNotification("You're welcome!", null);
        // The notification and the daily reward request are raised just before the active scene is
        // loaded again.
        GlobalEventManager.Events.requestDailyRewardView(7);

        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }
}
