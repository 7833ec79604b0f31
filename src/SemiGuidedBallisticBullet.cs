/*
 * A lobbed shot aimed at where the player stood when it fired: it marks that spot with an
 * indicator, waits, then flies an arc timed to land there, and explodes when its timer ends or it
 * reaches the ground. fire_control steps through the phases and sets the velocities, Update moves
 * the shot and runs the phase, and FixedUpdate applies the vertical acceleration.
 */
using UnityEngine;
using System.Collections;
using Object = UnityEngine.Object;

public class SemiGuidedBallisticBullet : Bullet {
    Vector3 _offset;
    public float offset_x;
    public int direction;

    public GameObject indicator_prefab;
    public float travel_time = 2f;
    public float wait_time = 1f;
    public float g_boost = 1f;
    public float upward_force = 20f;

    public string effect_id = string.Empty;

    public float detonation_radius = 20f;

    GameObject _indicator;

    MaterialBulletDefinition _definition;

    public void lock_target(float x_coord) {
        _indicator = Instantiate(indicator_prefab);
        // The indicator sits on the ground line y = 0 at the target x.
        _indicator.transform.position = new Vector3(x_coord, 0, 0);
    }

    int phase = 0;
    float _delta_x;
    float _delta_y; 
    float _delta_delta_y;

    protected override void on_fire() {
        // The coroutine runs at once up to its first yield, before lock_target; the indicator is
        // first read after wait_time, by which point it exists.
        StartCoroutine(fire_control());

        lock_target(PlayerController.Player.transform.position.x);
    }

    IEnumerator fire_control() {

        phase = 1;
        _delta_x = 0;
        _delta_y = 0;

        yield return new WaitForSeconds(wait_time);

        phase = 2;

        float ascent_time = .5f * travel_time;
        // Horizontal speed covers the distance in travel_time, and with g_boost 1 the deceleration
        // brings upward_force to zero after half of it. With travel_time 2 and upward_force 20,
        // the apex comes after 1 second at 10 units up, and the shot is back at launch height
        // after 2.
        _delta_x = (_indicator.transform.position.x - transform.position.x) / travel_time;
        _delta_y = upward_force;
        _delta_delta_y = -_delta_y / ascent_time;
        _delta_delta_y *= g_boost;

        yield return new WaitForSeconds(ascent_time);

        // Descent gets the remaining half of travel_time before detonation.
        _time_to_detonation = travel_time - ascent_time;

        phase = 3;
    }

    void FixedUpdate() {
        _delta_y += _delta_delta_y * Time.fixedDeltaTime;
    }

    protected override void Update() {
        base.Update();

        // Velocity applies in every phase; phase 1 zeroes both components, so the shot holds still
        // while it waits.
        transform.Translate(_delta_x * Time.deltaTime, _delta_y * Time.deltaTime, 0);

        switch (phase) {
            case 0: /* waiting to fire */ break;
            case 1: /* waiting for the wait time to end ... */ break;
            case 2: ascent(); break;
            case 3: descent(); break;
            
            case 4: {
                detonate();
            } break;
        }
    }

    void ascent() {
    }

    float _time_to_detonation;

    void descent() {
        _time_to_detonation -= Time.deltaTime;

        // Ground is y = 0, so the shot detonates early if it lands before the timer ends.
        if (_time_to_detonation <= 0f || transform.position.y <= 0f) {
            detonate();
        }
    }

    void detonate() {
        // Destroy takes effect at the end of the frame, so transform.position is still readable
        // for the effects and damage below.
        Object.Destroy(_indicator);
        Object.Destroy(gameObject);

        Utility.create_new_effect(Definitions.effect(definition.hit_effect), transform.position);

        Utility.ExecuteDamageRadius(transform.position.FlattenZ(), damage, detonation_radius, 3145728, .2f, 300, 0);
        Utility.create_new_effect(Definitions.effect(effect_id), transform.position);
        Audio.play("Explosion");
    }

    public override BulletDefinition definition {
        get {
            return _definition;
        }
    }

    public override void inherit_definition(BulletDefinition def) {
        _definition = (MaterialBulletDefinition)def;
    }
}
