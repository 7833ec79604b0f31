/*
 * Holds inspector references for a level button's label, background and stars.
 */
using UnityEngine;

public class LevelButton : MonoBehaviour
{
	[SerializeField] public TextMesh label;
	[SerializeField] public MeshRenderer background;
	[SerializeField] public GameObject[] stars;
}
