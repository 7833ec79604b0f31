/*
 * Defines the shared base of all shots: the definition supplies the damage range, modifiers and
 * hit effect, and the shooter scales the damage. Shots come from a pool, are set up by
 * ResetFromPool and go back with Free.
 */
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Base for pooled shots. on_fire runs once on the first Update after firing; ResetFromPool clears
/// _fired, so a reused shot fires again.
/// </summary>
public abstract class Bullet : MonoBehaviour, IDamageInflicter, PofyTools.Pool.IPoolable<Bullet> {
    protected bool _fired = false;

    public abstract BulletDefinition definition {
        get;
    }

    /// <summary>
    /// Physics layer mask that subclasses pass to their raycasts.
    /// </summary>
    internal int layer;
    public IShooter shooter;
    public float base_damage;

    public abstract void inherit_definition(BulletDefinition def);

    protected PofyTools.Pool.Pool<Bullet> _pool;

    protected abstract void on_fire();

    protected int _direction;

    protected virtual void Update() {

        if (!_fired) {
            on_fire();
            _fired = true;
        }
    }

    public Vector3 position {
        get { return transform.localPosition; }
    }

    public int damage {
        get { 
            float multiplier = shooter == null ? 1f : shooter.damage_multiplier;
            // Re-rolled on every read: a shooter multiplier of 1.5, a roll of 2.5 and base_damage
            // 10 give floor(37.5) = 37. With no shooter the multiplier is 1.
            return Mathf.FloorToInt(multiplier * UnityEngine.Random.Range(definition.min_damage, definition.max_damage) * base_damage);
        }
    }

    public DamageModifier[] modifiers {
        get {
            return definition.modifiers.ToArray();
        }
    }

    public string effect_id {
        get { return definition.hit_effect; }
    }

    
    #region Pooling

    public virtual void Free() {
        // Needs a pool to be set; ImmediateBullet overrides this to destroy objects that have no
        // pool.
        _pool.Free(this);
    }

    public void ResetFromPool() {
        _fired = false;
        gameObject.SetActive(true);
    }

    public virtual void ResetFromPool(string name, BulletDefinition bullet_def, Transform muzzle, IShooter shooter, int target_layer, int damage, int direction) {
        // Position and definition are set here before the shot's first Update, where on_fire reads
        // them; rotation resets to identity so earlier spin doesn't carry over.
        ResetFromPool();

        var t = transform;
        t.position = muzzle.position;
        t.rotation = Quaternion.identity;

        inherit_definition(bullet_def);

        this.layer = target_layer;
        this.shooter = shooter;

        base_damage = damage;

        _direction = direction;
    }

    public PofyTools.Pool.Pool<Bullet> pool {
        get {
            return _pool;
        }
        set {
            _pool = value;
        }
    }

    public string id {
        get { return name; }
    }

    #endregion

}
