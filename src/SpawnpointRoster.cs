/*
 * Per-enemy spawn weight settings: a base chance and the gain added each time that enemy is passed
 * over.
 */
using UnityEngine;

public class SpawnpointRoster {
    public string id = string.Empty;
    public int chance = 100;
    public int chance_gain = 0;
}
