/*
 * Global on/off flags, with overlay off and texture condensation on by default.
 */
using UnityEngine;

public static class Settings {
    public static bool use_overlay = false;

    public static bool texture_condensation = true;
}
