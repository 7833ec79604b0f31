/*
 * Debug button that adds 100 scraps to every costume, shows a scrap notification, then reopens the
 * costume shop category.
 */
using UnityEngine;
using UnityEngine.UI;
using PofyTools;

public class AddScrapButtonView : ButtonView
{
    protected override void Awake ()
    {
        gameObject.SetActive(false);
    }

    protected override void OnClick()
    {
        foreach( var costumePair in PersistantData.Data.costumes )
        {
            costumePair.Value.scraps += 100;
        }

        // The "scrap_jane" key must exist in the UI sprite table, or the lookup fails before any
        // notification is sent.
        GlobalEventManager.Events.requestNotification("+100", UIResourceManager.Resources.ui["scrap_jane"]);
        GlobalEventManager.Events.requestShopCategory(ShopCategory.Costumes);
    }
}
