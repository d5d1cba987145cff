/*
 * Builds a shop cell for a ride item that shows its boost text and a live ride preview. Initialize
 * runs the base setup, then loads the ride prefab named by ResourceManager and places it as the
 * cell's first child. It initializes the prefab's RideUnit with the player's human avatar and
 * calls Refresh whether or not the prefab loaded.
 */
using UnityEngine;
using UnityEngine.UI;

public class RideShopCell : BasicShopCell
{
	private const string PREFAB_PATH = "Data/Sprites/Ride/{0}.prefab";
    private const string SHADOW_NAME = "ride_shadow";
    private const string BOOST_SPEED_TEXT = "BoostSpeed_ShopUI";

    private static readonly Vector3 PREFAB_POSITION = new Vector3(104f, -195f, 0);

    public Transform _ride;

    [SerializeField]
    private Text _boostSpeed;

    public override void Initialize(ResourceItem resItem, Scene_Shop scene)
    {
        if(resItem != null)
        {
            base.Initialize(resItem, scene);

            _boostSpeed.text = string.Format(LocalizerUtility.Localized(RideShopCell.BOOST_SPEED_TEXT), resItem.boostPercentInUI);
        }
        else
        {
            // A null item leaves the cell without base setup, preview or Refresh.
            return;
        }

        GameObject prefab = Utility.LoadResource(string.Format(PREFAB_PATH, ResourceManager.Get().GetRidePrefabName(resItem)), typeof(GameObject), true) as GameObject;
        if(prefab != null)
        {
            _ride = ((GameObject)Instantiate(prefab)).transform;
            _ride.SetParent(transform);
            // Sibling index 0 makes Unity UI draw the preview before the cell's other children, so
            // it sits behind them.
            _ride.SetSiblingIndex(0);

            _ride.localPosition = PREFAB_POSITION;
            _ride.localScale = new Vector3(2.0f, 2.0f, 1f);

            RideUnit unit = _ride.gameObject.GetComponent<RideUnit>();
            unit.Init(resItem.id, GameManager.Get().myPlayer.tplayer.@public.humanAvatarID, false);

            _ride.gameObject.SetActive(false);
            Utility.SetActiveAfterFrame(_ride.gameObject, true);

            //shadow
            Transform shadow = _ride.FindChild(RideShopCell.SHADOW_NAME);
            if(shadow != null)
            {
                shadow.gameObject.SetActive(false);
            }

            SpriteRenderer[] spriteRenderers = _ride.GetComponentsInChildren<SpriteRenderer>(true);
            // Every sprite renderer in the preview, inactive ones included, gets an Image and a
            // CloneSpriteRenderer added.
            for(int i = 0; i < spriteRenderers.Length; ++i)
            {
                GameObject go = spriteRenderers[i].gameObject;
                go.AddComponent<Image>();
                go.AddComponent<CloneSpriteRenderer>();
            }
        }

        Refresh();
    }
}
