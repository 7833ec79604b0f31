/*
 * Pause overlay whose replay, menu and shop buttons all open one shared confirmation layer, found
 * as "ModalLayer" under the root. The static _resolution remembers which button was pressed.
 * userPromptYes acts on it: replay restarts the level, menu unpauses and fails the level, and shop
 * does the same after setting straightToShop. resume destroys the overlay's parent and unpauses.
 */
using UnityEngine;

public class PauseMenu : MonoBehaviour
{

    private enum PromptTypes
    {
        ForReplay,
        ForMenu,
        ForShop
    }

    private GameObject _promptLayer;
    private static PromptTypes _resolution = PromptTypes.ForShop;

    void Awake()
    {
        // Disabling the component stops its per-frame callbacks; the button methods can still be
        // called.
        enabled = false;

        Transform root = this.transform.root;
        _promptLayer = root.FindChild("ModalLayer").gameObject;
    }

    private void resume()
    {
        GameObject go = gameObject.transform.parent.gameObject;
        // The whole parent object is destroyed, so the overlay goes away with it.
        Destroy(go);
        Level.current.paused = false;
    }

    void replay()
    {
        showPrompt(PromptTypes.ForReplay);
    }

    void menu()
    {
        showPrompt(PromptTypes.ForMenu);
    }

    void shop()
    {
        showPrompt(PromptTypes.ForShop);
    }

    private GameObject _getLayer(GameObject HUD, string name)
    {
        return HUD.transform.FindChild(name).gameObject;
    }

    private void showPrompt(PromptTypes resolution)
    {
        _resolution = resolution;
        _promptLayer.active = true;
    }

    private void hidePrompt()
    {
        _promptLayer.active = false;
    }

    public void userPromptYes()
    {
        switch (_resolution)
        {
            case PromptTypes.ForReplay:
                Level.current.restart();
                break;
            case PromptTypes.ForMenu:
                // Unpausing first sets timeScale back to 1, because level_failed loads the
                // campaign screen without resetting it.
                Level.current.paused = false;
                LevelLogic.instance.level_failed();
                break;
            case PromptTypes.ForShop:
                PersistantData.Data.straightToShop = true;
                Level.current.paused = false;
                LevelLogic.instance.level_failed();
                break;
        }
    }

    public void userPromptNo()
    {
        hidePrompt();
    }
}
