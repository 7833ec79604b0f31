/*
 * A level trigger volume: any collider entering it runs the action set in its descriptor (showing
 * text, finalizing the level or starting victory), then the object deactivates unless it is kept
 * alive while a boss is present.
 */
using UnityEngine;

public class Trigger : MonoBehaviour
{
    public const int LAYER_ID = 17;
    /// <summary>
    /// Mask for layer 17, i.e. 131072.
    /// </summary>
    public const int LAYER_MASK = 1 << LAYER_ID;

    public const int ALTITUDE = 6;

    public TriggerDescriptor triggerDescriptor;

    public TriggerDefinition definition
    {
        get;
        private set;
    }

    private void OnTriggerEnter(Collider other)
    {
        PerformAction();
    }

    private void PerformAction()
    {
        if (triggerDescriptor.type == TriggerDescriptor.Type.DISPLAY_TEXT)
            LevelLogic.instance.display_text(triggerDescriptor.param1, triggerDescriptor.param2);
        else if (triggerDescriptor.type == TriggerDescriptor.Type.FINALIZE_LEVEL)
        {
            LevelLogic.instance.finalize_level();
        }
        else if ( triggerDescriptor.type == TriggerDescriptor.Type.START_VICTORY ) {
            LevelLogic.instance.start_victory();
        }

        // Runs for every type, including types with no action, so a trigger fires once unless
        // stayAliveNearBoss holds while a boss is on deck.
        if (!triggerDescriptor.stayAliveNearBoss || !Level.current.bossOnDeck)
            gameObject.SetActive(false);
    }

    public static GameObject CreateTriggerObject()
    {
        // Only creates the instance; the caller must assign triggerDescriptor before anything
        // enters it.
        AssetDescriptor asset = ResourceMapper.GetAsset(ResourceMapper.trigger);
        GameObject obj = asset.CreateInstance();
        return obj;
    }
}
