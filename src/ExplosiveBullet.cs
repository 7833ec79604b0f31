/*
 * Replaces the ground bounce of a moving shot with an area blast: each collider found around the
 * shot takes damage scaled by its distance, an effect and sound play, and the shot is destroyed.
 */
using UnityEngine;

public class ExplosiveBullet : MaterialBullet {

    public string explosion_effect;
    public int detonation_radius;

    protected override void bounce() {
        explode();
        die();
    }

    void explode() {
        var overlaps = Physics.OverlapSphere(transform.position, 20f, 2097152);

        foreach (var overlap in overlaps) {
            var obj = overlap.gameObject.GetComponent<LevelObject>();

            float dist = (obj.transform.position - transform.position).magnitude;


            // Falloff is linear but floored at half damage; with detonation_radius 10, a target 2
            // away takes 0.8×, and one 7 away takes 0.5× rather than 0.3×.
            float dist_multiplier = 1f - (dist / detonation_radius);
            if (dist_multiplier < .5f)
                dist_multiplier = .5f;

            int dmg = Mathf.FloorToInt(dist_multiplier * damage);
            var gd = new GenericDamage(transform.localPosition, dmg);

            obj.ReceiveDamage(gd, 1f);
        }

        Utility.create_new_effect(Definitions.effect(explosion_effect), transform.position, false);
        Audio.play("Explosion");
    }
}
