/*
 * On an entity's death, rolls a chance to hide the listed objects and spawn a configured enemy at
 * a point, then calls launched on it after a delay.
 */
using UnityEngine;

public class SpecialSpawner : MonoBehaviour {
    public int trigger_chance;
    public string definition_id;
    public GameObject[] deactivate_these;
    public Transform spawn_at;
    public float launch_message_delay;

    void on_entity_death() {
        // Range(0, 100) gives 0 to 99, so trigger_chance works as a percent: 25 triggers a quarter
        // of the time, 100 always, 0 never.
        if (Random.Range(0, 100) < trigger_chance) {
            foreach (var i in deactivate_these) {
                i.active = false;
            }

            var enemy_definition = Definitions.enemy(definition_id);

            var obj = Level.current.instantiate_to_tray(ResourceManager.get_resource(enemy_definition.prefab_id, ResType.prefab) as GameObject, spawn_at.position.x, spawn_at.position.y);
            var enemy = obj.GetComponentInChildren <Enemy>();
            enemy.inherit_definition(enemy_definition);

            enemy.Invoke("launched", launch_message_delay);
        }
    }
}
