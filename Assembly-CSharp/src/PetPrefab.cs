/*
 * Drives one pet entry in the pet selection panel. The entry shows the pet's name and animated
 * sprite. In summon mode the entry offers a summon or unsummon button, and in the other mode only
 * the summon button is shown. A summoned pet is one whose state is 1. The two click handlers send
 * a PETREQUEST packet to the server and then close the owning panel. Initialize must run before
 * anything else, because Refresh and both handlers read the stored pet and panel.
 */
using System;
using UnityEngine;

using lesiam;

public class PetPrefab : MonoBehaviour
{
    [SerializeField] private UILabel _name;
    [SerializeField] private GameSprite _sprite;
    [SerializeField] private GameObject _selected;
    [SerializeField] private UIImageButton _petSummonBtn;
    [SerializeField] private UIImageButton _petUnSummonBtn;

    private TPet _tPet;
    private Panel_SelectPet _selectPetPanel;
    private bool _isSummonUI;
    private int _mode;

    public bool isSummoned
    {
        get
        {
            return _tPet.state == 1;
        }
    }

    /// <summary>
    /// Scans every pet owned by the local player and is true if any of them has state 1, not only
    /// this entry's pet.
    /// </summary>
    public bool existsSummonedPet
    {
        get
        {
            var pets = GameManager.Get().myPlayer.tplayer.@private.pets;
            bool isExists = false;

            for (int i = 0; i < pets.Count; i++)
            {
                var pet = pets[i];

                if (pet.state == 1)
                {
                    isExists = true;
                }
            }

            return isExists;
        }
    }

    /// <summary>
    /// The mode argument is stored, but nothing here reads it.
    /// </summary>
    public void Initialize(Panel_SelectPet panel, TPet tPet, bool isSummonUI, int mode = 1)
    {
        _selectPetPanel = panel;
        _tPet = tPet;
        _isSummonUI = isSummonUI;
        _mode = mode;

        Refresh();
    }

    private void Refresh()
    {
        _name.text = Utility.NickColor(_tPet.name, _tPet.nameColor);

        ResourceUnit unit = ResourceManager.Get().getUnitByID(_tPet.unitID);

        _sprite.resourceSprite = unit.sprite;
        _sprite.GetComponent<UIWidget>().pivot = UIWidget.Pivot.Bottom;
        // The idle action depends on whether the pet is summoned: "pi" when it is summoned, and
        // "i" otherwise.
        _sprite.actionName = isSummoned ? "pi" : "i";
        _sprite.Play();
        _sprite.transform.localScale = new Vector3(2F, 2F, 1F);
        _sprite.SetOriginPosition(new Vector3(0F, -40F, 0F));

        _petSummonBtn.textLabel.text = _isSummonUI ? LocalizerUtility.Localized("UI_TO_SUMMON") : LocalizerUtility.Localized("UI_SUMMON");
        _petUnSummonBtn.textLabel.text = _isSummonUI ? LocalizerUtility.Localized("UI_UNSUMMON") : LocalizerUtility.Localized("UI_UNSUMMON");

        if (_isSummonUI)
        {
            // Exactly one of the two buttons is shown, chosen by whether this pet is summoned.
            RefreshSummon(isSummoned);
        }
        else
        {
            RefreshRename();
        }
    }

    /// <summary>
    /// In rename mode, the selection mark is hidden and only the summon button is shown, at full
    /// color and enabled.
    /// </summary>
    private void RefreshRename()
    {
        _selected.SetActive(false);

        Utility.SetActive(_petSummonBtn, true);
        Utility.SetActive(_petUnSummonBtn, false);

        _petSummonBtn.GetComponent<UISprite>().color = Color.white;
    _petSummonBtn.isEnabled = true;

    }

    private void RefreshSummon(bool summon)
    {
        _selected.SetActive(summon);

        Utility.SetActive(_petSummonBtn, !summon);
        Utility.SetActive(_petUnSummonBtn, summon);

        // The summon button is drawn at half opacity while any pet is summoned. It stays active,
        // and the click handler does not consult existsSummonedPet.
        _petSummonBtn.GetComponent<UISprite>().color = existsSummonedPet ? new Color(1, 1, 1, 0.5F) : Color.white;
    }

    public void OnClickSummon()
    {
        if (!_isSummonUI)
        {
            return;
        }

        // Fails with an alert if no pet is set or if this pet is already summoned.
        if (_tPet == null || isSummoned)
        {
            GameManager.Get().showAlert(LocalizerUtility.Localized("UI_FAIL_TO_REGIST"), Panel_Alert.ButtonType.OKAY, null);
            return;
        }

        var packet = new Packet();
        packet.type = Packet.Type.PETREQUEST;

        var value = new PetRequest();
        // Request type 1 carries the pet's unit ID in param1.
        value.type = 1;
        value.param1 = _tPet.unitID;

        Utility.AppendValue(packet, value);
        ClientManager.SendPacket(packet, true);

        // The panel closes right after sending, without waiting for a reply.
        _selectPetPanel.OnClose();
    }

    public void OnClickUnSummon()
    {
        if (!_isSummonUI)
        {
            return;
        }

        // Unsummoning requires this pet to be currently summoned.
        if (_tPet == null || !isSummoned)
        {
            GameManager.Get().showAlert(LocalizerUtility.Localized("UI_FAIL_TO_UNREGIST"), Panel_Alert.ButtonType.OKAY, null);
            return;
        }

        var packet = new Packet();
        packet.type = Packet.Type.PETREQUEST;

        var value = new PetRequest();
        // Request type 3 sets no parameters, so it does not name which pet to unsummon.
        value.type = 3;

        Utility.AppendValue(packet, value);
        ClientManager.SendPacket(packet, true);

        _selectPetPanel.OnClose();
    }
}
