/*
 * Shows one level reward as an icon and an amount. Define stores the reward and fills both labels.
 * The icon is chosen by reward type: costume scraps by costume id, and ammo from the weapon's
 * pickup texture. The amount is the reward amount times its multiplier.
 */
using PofyTools;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

/// <summary>A card displaying a level reward with its icon and amount.</summary>
public class RewardCard : MonoBehaviour{
	private LevelReward _definition;

	[Header("Definition")]
	public Image icon;				//the reward's icon
	public Text amount;		//the reward's amount

	[Header("Root")]
	public RectTransform selfTransform;
	public Image selfImage;

	private void Awake (){
		selfTransform = GetComponent <RectTransform> ();
		selfImage = GetComponent <Image> ();
	}

	public RewardCard Define (LevelReward definition){
		_definition = definition;

		RefreshLabels();

		return this;
	}
	
	private void RefreshLabels() {
		// Without a definition, the card keeps whatever icon and text it already had.
		if (_definition == null)
			return;

		if(icon) {
			Sprite iconSprite = null;
			switch(_definition.rewardType) {
				case LevelReward.Type.GOLD:
					icon.sprite = UIResourceManager.Resources.ui ["coin_shadow"];
					break;
				case LevelReward.Type.COSTUME_SCRAPS:
					switch(_definition.rewardItemId) {
						case "Jane": icon.sprite = UIResourceManager.Resources.ui ["scrap_jane"]; break;
						case "DJane": icon.sprite = UIResourceManager.Resources.ui ["scrap_djane"]; break;
						case "Mistress": icon.sprite = UIResourceManager.Resources.ui ["scrap_mistress"]; break;
						case "Nurse": icon.sprite = UIResourceManager.Resources.ui ["scrap_nurse"]; break;
						case "IronMaiden": icon.sprite = UIResourceManager.Resources.ui ["scrap_iron_maiden"]; break;
						case "Biker": icon.sprite = UIResourceManager.Resources.ui ["scrap_biker"]; break;
						// Unknown costume ids fall back to the Jane scrap icon.
						default: icon.sprite = UIResourceManager.Resources.ui ["scrap_jane"]; break;
					}
					break;
				case LevelReward.Type.GEMS:
					icon.sprite = UIResourceManager.Resources.ui ["gems"];
					break;
				case LevelReward.Type.AMMO:
					WeaponDefinition definition = Definitions.weapon(_definition.rewardItemId);
					// An ammo reward keeps its previous icon if the weapon has no texture name, or
					// if that name is missing from the UI sprites.
					if(!string.IsNullOrEmpty(definition.ammo_pickup_texture) 
						&& UIResourceManager.Resources.ui.TryGetValue(definition.ammo_pickup_texture, out iconSprite)){
							icon.sprite = iconSprite;
					}
					break;
			}
		}
		
		if(amount) {
			// Example: an amount of 5 with a multiplier of 3 shows 15.
			amount.text = (_definition.amount * _definition.multiplier).ToString();
		}
	}
}
