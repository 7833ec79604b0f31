/*
 * Given a drop option, spawns option.amount random picks from select_drops_from onto the tray at
 * its own position, skipping null picks, then destroys its own object.
 */
using UnityEngine;

public class Dispenser : MonoBehaviour {

	public GameObject[] select_drops_from;

	void spawn_as_drop(DropOption option)
	{
		count = option.amount;
		dispense();
	}

	private int count = 0;
	void dispense()
	{
		for (int i = 0; i < count; i++) {
		
			GameObject spawn = select_drops_from.GetRandom();
			if(spawn){
				Level.current.instantiate_to_tray(spawn, transform.position.x, transform.position.y);
			}
		}
		Destroy(gameObject);
	}
}
