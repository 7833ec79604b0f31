/*
 * Handler for a text message with a color, a transform and a follow flag.
 */
using UnityEngine;

public delegate void MessageDelegate( string message, Color color, Transform position, bool follow );
