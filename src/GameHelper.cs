/*
 * Creates scene objects by loading a named asset through ResourceSystem and instantiating it. Each
 * new copy is registered as a reference to that asset name. If instantiation yields nothing, the
 * load is released. The camera and actor factories build on these helpers. CreateActor adds a
 * ClientActor and sets its weapon, base stats and HP, and CreatePlayer and CreateMonster then add
 * a Lua script and per-type fields. Failures along each path return null.
 */
using UnityEngine;

public class GameHelper
{
    public static Object Instantiate(string name)
    {
        Object asset = ResourceSystem.Load(name, false);

        if (asset != null)
        {
            Object obj = Object.Instantiate(asset);

            if (obj != null)
            {
                ResourceSystem.RegisterReference(name, obj);
                return obj;
            }
            else
            {
                // Releases the load made above when no instance came back, so loads and
                // registrations stay paired.
                ResourceSystem.Unload(name);
            }
        }

        return null;
    }

    /// <summary>
    /// GUI용 인스턴스 생성
    /// </summary>
    public static Object Instantiate(string name, GameObject target)
    {
        Object asset = ResourceSystem.Load(name, false);

        if (asset != null)
        {
            Object obj = Object.Instantiate(asset);

            if (obj != null)
            {
                // The reference is tied to the caller-supplied target rather than the new copy,
                // and the copy itself is returned without any parent.
                ResourceSystem.RegisterReference(name, target);
                return obj;
            }
            else
            {
                ResourceSystem.Unload(name);
            }
        }

        return null;
    }

    public static Object Instantiate(string name, Vector3 point, Quaternion rot)
    {
        Object asset = ResourceSystem.Load(name, false);

        if (asset != null)
        {
            Object obj = Object.Instantiate(asset, point, rot);

            if (obj != null)
            {
                ResourceSystem.RegisterReference(name, obj);
                return obj;
            }
            else
            {
                ResourceSystem.Unload(name);
            }
        }

        return null;
    }

    /// <summary>
    /// Returns the existing T if the object already has one and adds one only otherwise, so
    /// repeated calls don't stack components; a null object gives null.
    /// </summary>
    public static T AddComponent <T>(GameObject go) where T : Component
    {
        if (go != null)
        {
            T obj = go.GetComponent<T>();

            if (obj == null)
            {
                obj = go.AddComponent<T>();
            }

            return obj;
        }

        return null;
    }

    public static PlayerCamera CreatePlayerCamera(ClientActor player, CameraViewType mode, bool reverse = false)
    {
        // The "as" cast yields null if the asset isn't a GameObject, which falls through to the
        // null return.
        GameObject obj = Instantiate("Camera/Player Camera") as GameObject;

        if (obj != null)
        {
            PlayerCamera playerCamera = obj.GetComponent<PlayerCamera>();

            if (playerCamera != null)
            {
                playerCamera.Setup(player, mode, reverse);
                return playerCamera;
            }
        }

        return null;
    }

    public static LobbyCamera CreateLobbyCamera(ClientActor player, LobbyCamera.CameraViewType mode, bool immediate = false)
    {
        GameObject obj = Instantiate("Camera/Lobby Camera") as GameObject;

        if (obj != null)
        {
            LobbyCamera lobbyCamera = obj.GetComponent<LobbyCamera>();

            if (lobbyCamera != null)
            {
                lobbyCamera.Setup(player, mode, immediate);
                return lobbyCamera;
            }
        }

        return null;
    }

    public static ClientActor CreatePlayer(WeaponInfo weapon, AvatarInfo avatar, CharacterStats stats)
    {
        // Any missing argument returns null before the avatar lookup.
        if (weapon == null || avatar == null || stats == null)
        {
            return null;
        }

        AvatarData avatarData = GameData.instance.GetAvatarData(avatar.id);

        if (avatarData != null)
        {
            ClientActor player = CreateActor(avatarData.prefab, stats, weapon.id);

            if (player != null)
            {
                // The script path comes from the weapon type name: a type whose ToString is
                // "Sword" loads "Player/Sword".
                player.InitializeLua("Player/" + weapon.type.ToString());
                // Recursive, so every child transform moves to the "Player" layer too.
                Utility.ChangeLayersRecursively(player.cachedTransform, "Player");
                return player;
            }
        }

        return null;
    }

    public static ClientActor CreateMonster(TeamType teamType, MonsterData data)
    {
        // Uses the monster's own table stats; the overload below lets callers pass different stats
        // for the same data row.
        return CreateMonster(teamType, data, data.stats);
    }

    public static ClientActor CreateMonster(TeamType teamType, MonsterData data, CharacterStats stats)
    {
        ClientActor actor = CreateActor(data.prefab, stats, data.weaponId);

        if (actor != null)
        {
            actor.difficulty = data.difficulty;
            actor.type = data.type;
            actor.team = teamType;
            actor.level = data.level;
            actor.InitializeLua(data.script);

            return actor;
        }

        return null;
    }

    public static ClientActor CreateActor(string prefab, CharacterStats stats, int weaponId)
    {
        GameObject obj = Instantiate(prefab) as GameObject;

        if (obj != null)
        {
            ClientActor actor = obj.AddComponent<ClientActor>();
            // Sets the weapon first, then the base stats, then the HP. The HP is taken from the
            // same stats object, so it matches the stats just applied.
            actor.ChangeWeapon(weaponId);
            actor.UpdateBaseStats(stats);
            actor.UpdateHp(stats.hp);

            return actor;
        }

        return null;
    }
}
