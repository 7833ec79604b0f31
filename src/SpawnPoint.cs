/*
 * Spawns enemy waves for one point in a level, driven by a UnitSpawnerDescriptor. init builds
 * per-enemy pick weights and chooses a trigger rule; tick, called with a time step, waits for the
 * trigger (level time, player proximity, or proximity followed by a delay), then spawns further
 * waves on a randomized timer until the unit cap is reached. Each wave picks enemies by weight,
 * skips any that would push the level's danger over its maximum, and places them according to the
 * enemy's spawn mode.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpawnPoint : MonoBehaviour {
    public string id;
    public UnitSpawnerDescriptor unitSpawnerDescriptor;

    /// <summary>
    /// Weight for one enemy id: it resets to chance when picked and grows by chance_gain each time
    /// another enemy is picked, so enemies that are often passed over become likelier.
    /// </summary>
    class SpawnStatistics : IPickable {
        readonly SpawnpointRoster def;
        readonly EnemyDefinition _enemy_def;
        int num_spawns = 0;
        int current_probability = 0;

        public SpawnStatistics(SpawnpointRoster def) {
            this.def = def;
            this._enemy_def = Definitions.enemy(def.id);
            current_probability = def.chance;
        }

        public EnemyDefinition enemy_def {
            get {
                return _enemy_def;
            }
        }

        internal void on_spawn() {
            current_probability = def.chance;
            num_spawns++;
        }

        internal void on_not_spawn() {
            current_probability += def.chance_gain;
        }

        public int weighted_probability {
            get { return current_probability; }
        }
    }

    /// <summary>
    /// Whether age is counting; init clears it when the trigger needs both proximity and a delay,
    /// so the delay starts only once the player arrives.
    /// </summary>
    bool _started_aging = true;
    
    Dictionary<string, SpawnStatistics> _stats= new Dictionary<string, SpawnStatistics>();
    public bool did_trigger;
    public bool exhausted;
    public int total_spawns { get; private set; }
    /// <summary>
    /// Can drop below zero, since the cap is checked only after a whole wave.
    /// </summary>
    public int spawns_left {
        get {
            return unitSpawnerDescriptor.maxUnitsSpawned - total_spawns;
        }
    }
    float age;
    float since_last_wave;

    bool _combined_loctime;

    float next_spawn_time;
    /// <summary>
    /// Seconds until the next timed wave after the point has triggered.
    /// </summary>
    public float next_wave_in {
        get {
            return next_spawn_time - since_last_wave;
        }
    }

    internal void init() {
        age = 0;
        _stats= new Dictionary<string, SpawnStatistics>();

        // Rosters keep the SpawnpointRoster defaults, chance 100 and chance_gain 0, so every
        // listed enemy starts with an equal weight that stays constant. Ids must be unique,
        // because Dictionary.Add throws on a duplicate.
        for (int i = unitSpawnerDescriptor.unitsInWave.Count, a = 0; a < i; a++) {
            var def = new SpawnpointRoster();
            def.id = unitSpawnerDescriptor.unitsInWave[a];
            _stats.Add(def.id, new SpawnStatistics(def));
        }

        // A position and a delay together make the combined rule: wait for the player, then wait
        // out the delay.
        if (unitSpawnerDescriptor.position.x > 0 && unitSpawnerDescriptor.timeDelaySinceLevelStart > 0) {
            _combined_loctime = true;
        } else {
            _combined_loctime = false;
        }

        if (_combined_loctime) {
            _started_aging = false;
        }
    }

    internal void tick(float time) {

        // Does nothing once exhausted or outside a running level.
        if (exhausted || !Level.current.initialized || Level.current.isFinshed)
            return;

        // age uses the frame time, while the wave timer below uses the time passed in.
        if (_started_aging)
            age += Time.deltaTime;
        
        if (!did_trigger) {
            if (_combined_loctime) {
                if (!_started_aging) {
                    float dist_to_player = transform.position.x - PlayerController.Player.transform.position.x;
                    // Also true once the player is past the point, since the difference then goes
                    // negative.
                    if (dist_to_player < 1) {
                        _started_aging = true;
                    }
                } else {
                    if (age > unitSpawnerDescriptor.timeDelaySinceLevelStart) {
                        trigger();
                    }
                }
            } else if (unitSpawnerDescriptor.timeDelaySinceLevelStart > 0 && age > unitSpawnerDescriptor.timeDelaySinceLevelStart) {
                trigger();
            } else if (unitSpawnerDescriptor.position.x > 0) {
                float dist_to_player = transform.position.x - PlayerController.Player.transform.position.x;
                if (dist_to_player < 1) {
                    trigger();
                }
            }
        } else {

            // After the first wave, further waves follow on the timer regardless of where the
            // player is.
            since_last_wave += time;
            if (since_last_wave >= next_spawn_time) {
                spawn_wave();
            }
            
        }
    }

    void trigger() {
        if (did_trigger)
            return;

        spawn_wave();

        did_trigger = true;

        // When nextTriggerDistance is set and spawns remain, the point moves ahead by that
        // distance and re-arms, so the next wave waits on the trigger rule again instead of the
        // timer; a distance of 50 moves the point from x 100 to x 150.
        if (unitSpawnerDescriptor.nextTriggerDistance > 0 && total_spawns < unitSpawnerDescriptor.maxUnitsSpawned) {
            // Delay next wave
            exhausted = false;
            did_trigger = false;
            // The next wave then waits for the player to come within 1 unit of the new place.
            if (_combined_loctime)
                _started_aging = false;
            transform.position += new Vector3(unitSpawnerDescriptor.nextTriggerDistance, 0, 0);
        }
    }

    void spawn_wave() {
        // Gap before the next timed wave: nextTriggerTime 10 gives 7 to 13 seconds.
        next_spawn_time = Random.Range(0.7f, 1.3f) * unitSpawnerDescriptor.nextTriggerTime;
        float spacing = 0;
        for (int i = 0; i < unitSpawnerDescriptor.unitsPerWave; i++) {
            var enemy = _stats.weighted_dictionary_pick();

            // A null pick ends the wave early, leaving since_last_wave and exhausted as they were.
            if (enemy == null) {
                Debug.Log ("Spawner ran out of enemies to spawn!!!");
                return;
            }

            // Danger level check
            if (Level.current.danger_level + enemy.enemy_def.danger_level > Level.max_danger_level) {
                // A skipped enemy keeps its weight, and no other weights grow.
                continue;
            }

            // Range on ints gives -10 to 9; rightSideBias 0 puts 10 of the 20 values on the right
            // side, i.e. 50%, 5 gives 75%, and 10 or more always picks the right.
            var right_side_chance = Random.Range(-10, 10); 

            var right_side = right_side_chance < unitSpawnerDescriptor.rightSideBias;
            spawn(enemy.enemy_def, right_side, spacing);
            // Each later group in the wave sits another 2.1 to 7.5 units further out.
            spacing += 3f * Random.Range(.7f, 2.5f);
            enemy.on_spawn();

            foreach (var entry in _stats) {
                if (entry.Value == enemy)
                    continue;

                entry.Value.on_not_spawn();
            }
        }

        since_last_wave = 0f;
    
        // The cap is counted in spawn calls, one per group, and checked only after the wave.
        if(total_spawns >= unitSpawnerDescriptor.maxUnitsSpawned) {

            exhausted = true;
        }
    }

    void spawn(EnemyDefinition wut, bool right, float wave_offset) {

        // Counted once per group, before the mode is applied, so a group of several bodies counts
        // once, as does a mode that places none.
        total_spawns++;

        var mode = wut.spawn_modes.weighted_probability_pick ();

        // count_max is inclusive: 1 to 3 gives one to three bodies.
        int i = Random.Range(mode.count_min, mode.count_max + 1);
        float single_spawn_offset = 0;

        var spawned_enemys = new List<Enemy> ();
        for (int a = 0; a < i; a++) {
            // Each body of a group of several gets an offset of its own, so they spread out.
            if (i > 1) {
                single_spawn_offset = Random.Range (-1f, 1f) * mode.individual_offset;
            }

            switch (mode.mode) {
                case SpawnModeDefinition.Mode.offscreen:
                {
                    float x_coord = TestCamControl.x_coord;
                    // Just past the screen edge: half the screen width plus spawnDistance from the
                    // camera x, mirrored to the left when right is false.
                    float distance_to_cam = (Definitions.game.screenWidthInGameUnits / 2) + Definitions.game.spawnDistance;
                    if (!right)
                        distance_to_cam *= -1;

                    x_coord += distance_to_cam + wave_offset + single_spawn_offset;

                    var spawned = spawn_single(wut, x_coord, mode);

                    spawned_enemys.Add (spawned);
                }
                break;

                case SpawnModeDefinition.Mode.at_distance:
                {
                    var x_coord = PlayerController.Player.transform.position.x;
                    // Player x plus a random distance from the mode's range, mirrored for the left
                    // side.
                    float distance_from_player = Random.Range (mode.min_distance, mode.max_distance);
                    if (!right)
                        distance_from_player *= -1;

                    x_coord += distance_from_player + wave_offset + single_spawn_offset;

                    var spawned = spawn_single(wut, x_coord, mode);

                    spawned_enemys.Add (spawned);
                }
                break;
            }
        
        }

    }

    Enemy spawn_single(EnemyDefinition def, float x_coord, SpawnModeDefinition mode = null) {
        // The resource must be a GameObject prefab with an Enemy on it or on a child; the
        // definition is applied before the spawn mode.
        var obj = Level.current.instantiate_to_tray(ResourceManager.get_resource (def.prefab_id, ResType.prefab) as GameObject, x_coord, transform.position.z);

        var enemy = obj.GetComponentInChildren <Enemy>();
        enemy.inherit_definition(def);

        if (mode != null)
            enemy.inherit_spawn_mode(mode);

        return enemy;
    }
}
