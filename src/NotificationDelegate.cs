/*
 * Handler for a notification: a message, an icon and a progress that defaults to 0.
 */
using UnityEngine;

public delegate void NotificationDelegate( string message, Sprite icon, float progress = 0f );
