using UnityEngine;

/// <summary>A label on the map: SetText writes the TextMesh on its object.</summary>
[RequireComponent(typeof(TextMesh))]
public class InterfaceText : MonoBehaviour {
	public void SetText(string text) {
		GetComponent<TextMesh>().text = text;
	}
}
