using UnityEngine;

public delegate void TransformDelegate( Transform transform );
