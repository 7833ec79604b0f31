/*
 * A hitscan shot: on its first frame it shakes the camera, casts one ray per beam from a point
 * min_range ahead, and damages and knocks back what each ray hits, then lingers a few frames
 * before going back to its pool. Piercing is rolled per beam against penetration: a pierce
 * collects every hit along the ray, otherwise only the first one. Damage shrinks with the distance
 * of each hit from the shot.
 */
using UnityEngine;

public class ImmediateBullet : Bullet {
    ImmediateBulletDefinition _definition;
    /// <summary>
    /// Frames to wait after firing before Free; with 6, the shot fires on frame one, counts down on
    /// frames two to seven and frees on frame eight.
    /// </summary>
    public int _frameCount = 6;

    /// <summary>
    /// Restores _frameCount and _fired before release, so a pooled instance counts down and fires
    /// again on reuse; without a pool the object is destroyed instead.
    /// </summary>
    public override void Free() {
        _frameCount = 6;
        _fired = false;
        if (_pool != null)
            _pool.Free(this);
        else
            Destroy(gameObject);
    }

    /// <summary>
    /// Overrides the base Update entirely, so both firing and the countdown happen here.
    /// </summary>
    protected override void Update() {
        if (_fired) {
            if (_frameCount > 0) {
                _frameCount--;
            } else {
                Free();
            }
        } else {
            on_fire();
            _fired = true;
        }
    }

    protected override void on_fire() {

        ScreenEffects.instance.add_rattle(_definition.cam_shake);

        Vector3 where = transform.rotation.eulerAngles;

        int hits = 0;
        for (int i = 0; i < _definition.num_beams; i++) {

            // _direction, set at reset, flips the ray along the shot's right axis; since the ray
            // starts min_range out, its length is max_range minus min_range.
            Ray ray = new Ray(
                transform.position + transform.right * _definition.min_range * _direction, 
                            transform.right * _direction);

            Vector3 hit_endpoint;

            RaycastHit[] hit_infos = new RaycastHit[0];

            if (UnityEngine.Random.Range(0f, 1f) < _definition.penetration) {
                hit_infos = Physics.RaycastAll(ray, _definition.max_range - _definition.min_range, layer);
            } else {
                RaycastHit hit_info;
                bool success = Physics.Raycast(ray, out hit_info, _definition.max_range - _definition.min_range, layer);
                if (success) {
                    hit_infos = new RaycastHit[]{hit_info};
                }
            }

            // The endpoint only feeds the debug ray; with no hit it is the far end of the cast.
            if (hit_infos.Length > 0) {
                hit_endpoint = hit_infos[0].point;

            } else {
                hit_endpoint = ray.origin + ray.direction * (_definition.max_range - _definition.min_range);
            }

            // Debug, as usual
            Vector3 draw_from = transform.position + transform.right * _direction * _definition.min_range;
            Debug.DrawRay(draw_from, hit_endpoint - draw_from, Color.red, 2);

            foreach (RaycastHit hit_info in hit_infos) {

                IDamageable hit_thigy = hit_info.collider.GetComponent<IDamageable>();
                if (hit_thigy == null) {
                    Debug.LogError("Bullet hit something but it's not a IDamageable, how quaint!");
                } else {
                    hits++;

                    float damage_multiplier = 1f;
                    float distance = Vector3.Distance(hit_info.point, position);

                    // Linear falloff: damage_falloff 0.01 and a hit 30 units away give a
                    // multiplier of 0.7.
                    damage_multiplier -= _definition.damage_falloff * distance;

                    hit_thigy.ReceiveDamage(this, damage_multiplier);
                    // Knockback varies by up to ±10% per hit.
                    hit_thigy.ReceiveKnockback(_definition.knockback * UnityEngine.Random.Range(.9f, 1.1f), transform.position, false);
                }
            }
        }

    }

    public override void inherit_definition(BulletDefinition def) {
        _definition = (ImmediateBulletDefinition)def;
    }

    public override BulletDefinition definition {
        get {
            return _definition;
        }
    }
}
