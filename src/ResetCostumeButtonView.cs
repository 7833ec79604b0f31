/*
 * Debug button that sets every costume's level to -1, then shows a notification and reopens the
 * costume shop category.
 */
using UnityEngine;
using UnityEngine.UI;
using PofyTools;

public class ResetCostumeButtonView : ButtonView
{
    protected override void Awake ()
    {
        gameObject.SetActive(false);
    }

    protected override void OnClick()
    {
        foreach( var costumePair in PersistantData.Data.costumes )
        {
            // The level is written directly here rather than through an upgrade call.
            costumePair.Value.level = -1;
        }

        GlobalEventManager.Events.requestNotification("All Costume Reset", null);
        GlobalEventManager.Events.requestShopCategory(ShopCategory.Costumes);
    }
}
