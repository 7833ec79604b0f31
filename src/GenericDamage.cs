/*
 * A plain damage record holding a position, an amount, an optional effect id and a growable list
 * of modifiers, for damage that comes from something other than a bullet.
 */
using UnityEngine;
using System.Collections.Generic;

public class GenericDamage : IDamageInflicter {
    public Vector3 _pos;
    public int _dmg;

    public GenericDamage(Vector3 where, int damage, string effect = "") {

        _dmg = damage;
        _pos = where;
        _eff = effect;
    }

    List<DamageModifier> _mods = new List<DamageModifier>();
    string _eff;

    public Vector3 position {
        get { return _pos; }
    }

    public int damage {
        get { return _dmg; }
    }

    public DamageModifier[] modifiers {
        // Returns a new array on each read, so callers can't change the stored list through it;
        // add_modifier is the way to add entries.
        get { return _mods.ToArray(); }
    }

    public string effect_id {
        get { return _eff; }
    }

    public void add_modifier(string vs, int percent) {
        _mods.Add(new DamageModifier(vs, percent));
    }
}
