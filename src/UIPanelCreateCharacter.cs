/*
 * Two-step character creation: an avatar tab, then a name tab. Setup fills the toggles from the
 * avatar ids, hides unused toggles and selects the first avatar. ChangeAvatar records the choice
 * and broadcasts a deselect for the old id and a select for the new one. OnSelectName validates
 * the trimmed name, disables input and calls SelectCharacter. SelectCharacter sends the create
 * request and starts the game in its callback.
 */
using UnityEngine;
using System;

public class UIPanelCreateCharacter : UIPanelBase
{
    public class CharacterSetting
    {
       public string name;
       public int avatarId;
       public int weaponId;
    }

    /// <summary>
    /// Collects the name, weapon and avatar until the create request is sent.
    /// </summary>
    CharacterSetting settings = new CharacterSetting();

    public UIInput nameInput;
    public GameObject selectTabavatar;
    public GameObject selectTabName;
    public UIAvatarSelect[] toggles;

    int[] avatarIds;

    public void Setup(int weaponId, int[] avatarIds)
    {
        this.avatarIds = avatarIds;

        selectTabavatar.SetActive(true);
        selectTabName.SetActive(false);

        // Empty avatarIds leaves settings untouched, though the avatar tab is still shown.
        if(0 < avatarIds.Length)
        {
        	settings.name = string.Empty;
            settings.weaponId = weaponId;

            if (0 < toggles.Length)
            {
                for (int i = 0; i < toggles.Length; i++)
                {
                    // Example: 5 toggles and 3 ids set up toggles 0 to 2 and hide 3 and 4.
                    if (i < avatarIds.Length)
                    {
                        toggles[i].Setup(avatarIds[i], i);
                    }
                    else
                    {
                        toggles[i].gameObject.SetActive(false);
                    }
                }
                ChangeAvatar(toggles[0].id);
            }
        }
    }

    public void ChangeAvatar(int id)
    {
        // A repeated id is ignored. avatarId starts at 0, so the first change from 0 to 12
        // broadcasts (0, false) and then (12, true).
        if (settings.avatarId != id)
        {          
            int oldId = settings.avatarId;
            settings.avatarId = id;

            Messenger<int, bool>.Broadcast("SelectAvatar", oldId, false, MessengerMode.DONT_REQUIRE_LISTENER);
            Messenger<int, bool>.Broadcast("SelectAvatar", id, true, MessengerMode.DONT_REQUIRE_LISTENER);
        }
    }

    public void OnSelectAvatar()
    {
        selectTabavatar.SetActive(false);
        selectTabName.SetActive(true);
    }

    public void OnBack()
    {
        selectTabavatar.SetActive(true);
        selectTabName.SetActive(false);
    }

    public void OnSelectName()
    {
        string name = nameInput.value.Trim();
        if (Utility.CheckNameMessageBox(name))
        {
            settings.name = name;
			// Input is switched off before the request is sent.
			UISystem.instance.SetInputState(false);

            SelectCharacter();
        }
    }

    public void SelectCharacter()
    {
        ActionManager.instance.OnCreateCharacter(settings.name, settings.weaponId, settings.avatarId, () =>
        {
            ActionManager.instance.GameStart(true);
        });
    }
}
