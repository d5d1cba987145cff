/*
 * Builds one entry of the ride-selection panel. Init stores the panel, the player's ride record
 * and the item, then Refresh spawns the ride's sprite prefab inside this entry and shows either
 * the load or the unload button. The two click handlers send a ride request packet for the item
 * and then close the owning panel. Whether a ride counts as loaded is read from the ride record's
 * state, where 1 means loaded.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using lesiam;

public class RidePrefab : MonoBehaviour
{
    const string PREFAB_PATH = "Data/Sprites/Ride/{0}.prefab";
    const string SHADOW_NAME = "ride_shadow";
    [SerializeField]
    Text _name;
    [SerializeField]
    Image _background;
    [SerializeField]
    GameObject _selected;
    [SerializeField]
    Image _rideLoadBtn;
    [SerializeField]
    Image _rideUnLoadBtn;

    Transform _ride;
    ResourceItem _item;
    TRide _tRide;

    Panel_SelectRide _selectRidePanel;

    /// <summary>
    /// The label and button states come from the record passed to Init, so they only change when
    /// Init runs again.
    /// </summary>
    bool isLoaded { get { return _tRide.state == 1; } }

    /// <summary>
    /// Scans every ride the local player owns and stops at the first one whose state is 1; it
    /// returns false when the list is empty.
    /// </summary>
    bool existsLoadedRide
    {
        get {
            bool exists = false;
            List<TRide> rides = GameManager.Get().myPlayer.tplayer.@private.rides;
            for (int i = 0; i < rides.Count; i++)
            {
                TRide tRide = rides[i];
                if (tRide.state == 1)
                {
                    exists = true;
                    break;
                }
            }
            

            return exists;
        }
    }

    public void Init(Panel_SelectRide panel, TRide tRide, ResourceItem item)
    {
        _selectRidePanel = panel;
        _item = item;
        _tRide = tRide;

        Refresh();
    }

    void Refresh()
    {
        // With no item, nothing is spawned and the buttons are not refreshed either.
        if (_item == null)
            return;
        // The prefab name depends on both the local player's unit and the item, and fills the {0}
        // slot of PREFAB_PATH.
        GameObject obj = Utility.LoadResource(string.Format(PREFAB_PATH, ResourceManager.Get().GetRidePrefabName((PlayerUnit) GameManager.Get().myPlayerUnit, _item)), typeof(GameObject), true) as GameObject;
        if (obj != null)
        {
            _ride = Instantiate(obj).transform;
            // Passing true also collects renderers on inactive children, so each of them gets its
            // own shadow object and clone component.
            SpriteRenderer[] sprites = _ride.GetComponentsInChildren<SpriteRenderer>(true);
            for (int i = 0; i < sprites.Length; ++i)
            {
                GameObject go = sprites[i].gameObject;
                GameObject shadow = new GameObject("ride_shadow");
                shadow.transform.SetParent(go.transform);
                shadow.transform.localPosition = Vector2.one;
                shadow.transform.localScale = Vector2.one;
                go.AddComponent<CloneSpriteRenderer>();
                Image img = shadow.AddComponent<Image>();
                // A pivot of (0.5, 0) anchors the shadow image at its bottom centre.
                img.rectTransform.pivot = new Vector2(0.5f, 0);
            }
            _ride.SetParent(transform);
            // Sibling index 1 places the ride just after the first child, which sets its draw
            // order among this entry's UI elements.
            _ride.SetSiblingIndex(1);
            
            RideUnit rideUnit = _ride.gameObject.GetComponent<RideUnit>();
            rideUnit.Init(_item.id, Scene_Game.Get().player.resourceUnit, false, -1);
            _name.text = _item.name;

            // The ride is shown 30 units above the load button at twice its normal size.
            _ride.gameObject.transform.localPosition = _rideLoadBtn.transform.localPosition + new Vector3(0, 30, 0);
            _ride.gameObject.transform.localScale = new Vector3(2, 2, 1);
        }
        // This still runs when the prefab fails to load, so the buttons reflect the state even
        // without a visible ride.
        RefreshRide(isLoaded);
    }

    public void OnClickLoad()
    {
        if (_item == null)
        {
            _selectRidePanel.OnClose();
            return;
        }
        Packet load = new Packet();
        RideRequest request = new RideRequest();
        // Request type 1 is sent here and type 2 by OnClickUnLoad; otherwise the two packets are
        // identical.
        request.type = 1;
        request.itemID = _item.id;
        load.type = Packet.Type.TPACKET_T_SC_RIDE;
        load.AppendValue( request );
        ClientManager.SendPacket(load, true);
        // The panel closes right after sending, without waiting for any reply.
        _selectRidePanel.OnClose();
    }

    public void OnClickUnLoad()
    {
        if (_item == null)
        {
            _selectRidePanel.OnClose();
            return;
        }
        Packet load = new Packet();
        RideRequest request = new RideRequest();
        request.type = 2;
        request.itemID = _item.id;
        load.type = Packet.Type.TPACKET_T_SC_RIDE;
        load.AppendValue( request );
        ClientManager.SendPacket(load, true);
        _selectRidePanel.OnClose();
    }

    void RefreshRide(bool isLoaded)
    {
        _selected.SetActive(isLoaded);
        Utility.SetActive(_rideLoadBtn, !isLoaded);
        Utility.SetActive(_rideUnLoadBtn, isLoaded);
    }
}
