/*
 * A physical shot that flies straight with a vertical speed bent by gravity, damages what it
 * sweeps through until its first ground bounce, and dies when its life runs out. The definition
 * set by inherit_definition drives speed, spread, gravity and life; on_fire rolls the per-shot
 * variation, Update moves and hits, FixedUpdate applies gravity, and bounce handles ground
 * contact, optionally handing the object over to a ProjectileChunk.
 */
using UnityEngine;
using System.Collections.Generic;

public class MaterialBullet : Bullet {
    /// <summary>
    /// Seconds the shot waits in place after firing; while above zero, movement, hits, life
    /// countdown and gravity are all paused.
    /// </summary>
    protected float standstill_left;
    protected float life_left;

    public int direction;
    public float rotation;
    public string hit_sound = string.Empty;

    public bool collides_with_enemies;

    protected float delta_y;
    protected bool no_longer_volatile;

    protected float speed;

    /// <summary>
    /// Colliders this shot has already damaged, so the overlapping ray sweeps of later frames don't
    /// hit the same target twice.
    /// </summary>
    protected HashSet<Collider> already_collided = new HashSet<Collider>();

    MaterialBulletDefinition _definition;

    public bool become_projectile_on_bounce;

    protected override void on_fire() {
        // Cleared here so a reused object can hit earlier targets again.
        this.already_collided = new HashSet<Collider>();

        this.delta_y += _definition.spread * Random.Range(-1f, 1f);
        this.delta_y += _definition.delta_y * my_variation;
        this.speed = _definition.speed * my_variation;
        this.standstill_left = _definition.standstill;

        // Mirrors the sprite for leftward shots; direction is also the sign of horizontal travel
        // in Update.
        if (direction == -1) {
            var local_scale = transform.localScale;
            local_scale.x *= -1;
            transform.localScale = local_scale;
        }

        if (_definition.rotation > 0) {
            this.rotation = my_variation * _definition.rotation;

            // Range(0, 2) returns 0 or 1, so the spin direction is a coin flip.
            if (UnityEngine.Random.Range(0, 2) == 0)
                this.rotation *= -1f;
        }
    }

    /// <summary>
    /// Draws a new roll on each read; variation 0.2 gives a factor between 0.8 and 1.2, so speed,
    /// delta_y and rotation each get an independent roll.
    /// </summary>
    protected float my_variation {
        get {
            return Random.Range(1f - _definition.variation, 1f + _definition.variation);
        }
    }

    protected override void Update() {
        // The base Update calls on_fire on the first frame, before any movement.
        base.Update();

        if (standstill_left > 0f) {
            standstill_left -= Time.deltaTime;
            return;
        }

        var starter_position = transform.position;

        transform.Translate(speed * Time.deltaTime * direction, Time.deltaTime * delta_y, 0f, Space.World);
        transform.Rotate(0f, 0f, rotation * Time.deltaTime, Space.Self);

        // Ground is y = 0; crossing it calls bounce, which subclasses may override.
        if (transform.position.y < 0f)
            bounce();

        // Collision! It's all here
        if (collides_with_enemies && !no_longer_volatile) {
            var new_position = transform.position;

            var movement = (new_position - starter_position).normalized;

            // Casts from 10 units behind along this frame's movement for 20 units, covering the
            // span around the start point so fast shots still register hits.
            var hits = Physics.RaycastAll(starter_position - movement * 10, movement, 20f, layer);
            foreach(var hit in hits) {
                if (already_collided.Contains(hit.collider))
                    continue;

                already_collided.Add(hit.collider);

                var y = hit.collider.GetComponent<IDamageable>();
                if (y == null) {
                    Debug.LogError("Bullet hit something but it's not a LevelObject, how quaint!");                        
                } else {
                    // SendMessage lets other components on this object react to the hit; the
                    // option avoids an error when none does.
                    SendMessage("inflicted_damage", y, SendMessageOptions.DontRequireReceiver);
                    
                    y.ReceiveKnockback(_definition.knockback * Random.Range(1, 1.4f), starter_position, false);
                    y.ReceiveDamage(this, 1f);

                    // An empty attaches_modifier attaches nothing; otherwise the cast requires the
                    // hit object to implement IModifiable.
                    if (definition.attaches_modifier.Length > 0) {
                        Modifier.Attach((IModifiable)y, Definitions.modifier(definition.attaches_modifier));
                    }
                }

                if (hit_sound != string.Empty) {
                    Audio.play(hit_sound);
                }
            }
        }

        life_left -= Time.deltaTime;
        if (life_left <= 0f)
            die();
    }

    /// <summary>
    /// Halves horizontal speed, reverses and halves vertical speed, cuts remaining life by 20% and
    /// slows the spin, then mirrors the position above ground: at y = -0.3 it moves up 0.6 to y =
    /// 0.3. From here on the shot deals no damage.
    /// </summary>
    protected virtual void bounce() {
        speed *= .5f;
        delta_y *= -.5f;
        life_left *= .8f;
        rotation *= .4f;

        transform.Translate(0f, -2f * transform.position.y, 0f, Space.World);

        no_longer_volatile = true;

        if (hit_sound != string.Empty) {
            Audio.play(hit_sound);
        }

        if (become_projectile_on_bounce) {
            convert_to_projectile();
        }
    }

    void FixedUpdate() {
        if (standstill_left > 0f)
            return;

        // Gravity is integrated at the fixed step, while Update applies delta_y once per rendered
        // frame.
        delta_y += _definition.gravity * Time.fixedDeltaTime;
    }

    protected void die() {
        Destroy(gameObject);
    }

    public override BulletDefinition definition {
        get {
            return _definition;
        }
    }

    public override void inherit_definition(BulletDefinition def) {
        _definition = (MaterialBulletDefinition)def;
        // Life starts from here, so this must run before the shot updates.
        life_left = _definition.life;
    }

    void convert_to_projectile() {
        // Unity removes the component at the end of the frame, so the lines below can still read
        // speed and delta_y and pass that momentum to the new ProjectileChunk.
        Destroy(this);

        var pc = gameObject.AddComponent<ProjectileChunk>();
        pc.receive_lifespan(4f);
        pc.receive_scale(1f);
        pc.receive_spin(10f);
        pc.receive_velocity(0f);
        pc.add_delta(new Vector2(speed, delta_y));

        pc.on_externally_created();
    }

}
