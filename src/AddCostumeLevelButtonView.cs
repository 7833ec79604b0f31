/*
 * Debug button that upgrades every owned costume once, then shows a notification and reopens the
 * costume shop category so the new levels are shown.
 */
using UnityEngine;
using UnityEngine.UI;
using PofyTools;

public class AddCostumeLevelButtonView : ButtonView
{
    protected override void Awake ()
    {
        // The button starts hidden and only appears if other code reactivates it.
        gameObject.SetActive(false);
    }

    protected override void OnClick()
    {
        foreach( var costumePair in PersistantData.Data.costumes )
        {
            PersistantData.Data.UpgradeCostume(costumePair.Value);
        }

        GlobalEventManager.Events.requestNotification("All Costume 1Up", null);
        GlobalEventManager.Events.requestShopCategory(ShopCategory.Costumes);
    }
}
