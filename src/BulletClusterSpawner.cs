/*
 * Splits one fired shot into a random number of child shots that share its damage and travel
 * direction, then removes the original object.
 */
using UnityEngine;

public class BulletClusterSpawner : MaterialBullet {
    public string shard_id;
    public int shards_to_spawn_min;
    public int shards_to_spawn_max;

    protected override void on_fire() {
        base.on_fire();

        Debug.Log ("Firing!");
        // Random.Range on ints excludes the max, hence the +1; min 2 and max 4 yields 2, 3 or 4
        // shards.
        int to_spawn = Random.Range(shards_to_spawn_min, shards_to_spawn_max + 1);

        // Each shard gets floor(damage / to_spawn); damage 10 over 3 shards gives 3 each. damage
        // is re-rolled on every read, once per shard.
        float damage_division = 1f / to_spawn;

        for (int i = 0; i < to_spawn; i++) {

            var b = LevelObject.spawn_bullet("cluster_child", (BulletDefinition)(shard_id), transform, shooter, layer, Mathf.FloorToInt(damage_division * damage), 0);

            var mb = b as MaterialBullet;
            if (mb) {
                mb.direction = direction;
            }
        }

        Object.Destroy(gameObject);
    }
}
