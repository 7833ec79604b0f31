using UnityEngine;

public delegate void UnitAtPositionDelegate( GameObject unit, Vector3 position );
