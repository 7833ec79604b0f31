using UnityEngine;

/// <summary>
/// Fills a stretch of the level with copies of its props: random picks laid out under this object
/// at random gaps along x.
/// </summary>
public class ParallaxCloner : MonoBehaviour
{
	public GameObject[] props;
	public float min_gap = 10f;
	public float max_gap = 30f;

	/// <summary>
	/// Places copies from x = from up to x = to, in this object's space.
	/// </summary>
	public void clone(float from, float to)
	{
		for (float x = from; x <= to; x += Random.Range(min_gap, max_gap))
		{
			GameObject copy = (GameObject)Instantiate(props.GetRandom());
			copy.transform.parent = transform;
			copy.transform.localPosition = new Vector3(x, 0f, 0f);
		}
	}
}
