using System.Collections.Generic;
using System.Runtime.CompilerServices;
using TS.Items;
using UnityEngine;
using static SceneDataSO;

// The two gameplay rooms: names, ids and the assets they share with the data asset.
public static partial class Rooms
{
    // Build names (what SceneManager loads) and scene ids (what the data asset keys on).
    public const string HallBuild = "Hall";
    public const string OfficeBuild = "Office";
    public const string HallId = "Room_Hall";
    public const string OfficeId = "Room_Office";
    public const string ComponentsScene = "GameplaySceneComponents";

    // The door pairs: hall and office; office and chapel (electric: it opens once the lights are
    // on).
    public const string HallDoor = "Hall_OfficeDoor";
    public const string OfficeDoor = "Office_HallDoor";
    public const string OfficeChapelDoor = "Office_ChapelDoor";
    public const string ChapelDoor = "Chapel_OfficeDoor";

    // Items, their hintables and the weapon.
    public const string PistolItem = "Pistol";
    public const string AmmoItem = "PistolAmmo";
    public const string KeyItem = "OfficeKey";
    public const string PistolHintable = "Hall_Pistol";
    public const string AmmoHintable = "Hall_Ammo";
    public const string KeyHintable = "Office_Key";
    public const string FirstAidItem = "Health100"; // the medicine id the results and trophies count
    public const string FirstAidHintable = "Office_FirstAid";
    public const string MapItem = "Archive_Map"; // the map button opens the item of this id
    public const string MapHintable = "Office_Map";
    // The two halves of the drawer's key, in the hall, combine into the key.
    public const string KeyHandleItem = "KeyHandle";
    public const string KeyBladeItem = "KeyBlade";
    public const string DrawerKeyItem = "DrawerKey";
    public const string KeyHandleHintable = "Hall_KeyHandle";
    public const string KeyBladeHintable = "Hall_KeyBlade";

    // The office's radio: an actionable (its hintable id is its id in actionablesByScene) that
    // plays its sound.
    public const string RadioHintable = "Office_Radio";
    public const string RadioSound = "Radio";

    // The office's television: Action at it plays its video (its hintable id is the video's id).
    public const string TvHintable = "Office_TV";

    // The hall's far corner: its hintable's id is its cinematic's id, played on walking in.
    public const string HallCinematic = "CIN_HallCorner";

    // Commentaries (scene ones, keyed "SC_<sceneID>_<id>").
    public const string HallCommentary = "HallLook";
    public const string OfficeCommentary = "OfficeLook";

    // The office's enemies: the first, and the second wave's.
    public const string EnemyType = "Monster";
    public const string EnemyInstance = "Office_Monster_01";
    public const string SecondEnemyInstance = "Office_Monster_02";

    // Layers the code asks for by name.
    public const int PlayerLayer = 8;
    public const int FloorLayer = 9;
    public const int StairsLayer = 10;
    public const int MonsterLayer = 11;
    public const int PuzzleItemLayer = 12;

    public static void SetLayerNames()
    {
        EngineHost.SetLayerName(PlayerLayer, "Player");
        EngineHost.SetLayerName(FloorLayer, "floor");
        EngineHost.SetLayerName(StairsLayer, "Stairs");
        EngineHost.SetLayerName(MonsterLayer, "Monster");
        EngineHost.SetLayerName(PuzzleItemLayer, "HintablePuzzle3DItem");
        // The project's collision matrix: the monsters pass through the default layer's
        // triggers (hints, flow zones, lights), which only the player meets.
        EngineHost.IgnoreLayerCollision(0, MonsterLayer);
    }

    // A plain data object as Unity's serializer leaves it in an asset: no serialized string, list,
    // array or [Serializable] object field is null (nested ones filled the same way).
    public static T Serialized<T>(T data) where T : class
    {
        Fill(data, 0);
        return data;
    }

    static void Fill(object data, int depth)
    {
        if (data == null || depth > 6)
        {
            return;
        }
        const System.Reflection.BindingFlags flags = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic;
        for (System.Type type = data.GetType(); type != null && type != typeof(object); type = type.BaseType)
        {
            foreach (System.Reflection.FieldInfo field in type.GetFields(flags | System.Reflection.BindingFlags.DeclaredOnly))
            {
                bool serialized = (field.IsPublic || field.IsDefined(typeof(SerializeField), false)) && !field.IsInitOnly && !field.IsDefined(typeof(System.NonSerializedAttribute), false);
                if (!serialized || typeof(Object).IsAssignableFrom(field.FieldType))
                {
                    continue;
                }
                System.Type ft = field.FieldType;
                object value = field.GetValue(data);
                if (value == null)
                {
                    if (ft == typeof(string))
                    {
                        value = "";
                    }
                    else if (ft.IsArray)
                    {
                        value = System.Array.CreateInstance(ft.GetElementType(), 0);
                    }
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))
                    {
                        value = System.Activator.CreateInstance(ft);
                    }
                    else if (ft.IsClass && ft.IsDefined(typeof(System.SerializableAttribute), false) && ft.GetConstructor(System.Type.EmptyTypes) != null)
                    {
                        value = System.Activator.CreateInstance(ft);
                    }
                    if (value != null)
                    {
                        field.SetValue(data, value);
                    }
                }
                if (value != null && ft.IsClass && ft != typeof(string) && !ft.IsArray && ft.IsDefined(typeof(System.SerializableAttribute), false))
                {
                    Fill(value, depth + 1);
                }
            }
        }
    }

    // An item definition as the item database holds it (Unity builds these without a constructor).
    public static ItemSO Item(string id, CollectableItem.ItemType type, bool weapon = false, int stack = 0, string description = null)
    {
        ItemSO asset = Build.Asset<ItemSO>("Item_" + id);
        CollectableItem item = asset.ItemData;
        if (item == null)
        {
            item = (CollectableItem)RuntimeHelpers.GetUninitializedObject(typeof(CollectableItem));
            asset.ItemData = item;
        }
        item.interactableID = id;
        item.itemType = type;
        item.UiSprite = Build.Sprite("UI_" + id);
        item.UiSpriteMouse = Build.Sprite("UIMouse_" + id);
        // The grab and examine panels load the item's 3D view as "Items/<name>.prefab".
        item.addressableItemName = id;
        EngineHost.RegisterAsset("Items/" + id + ".prefab", EngineHost.CreatePrefab("Item3D_" + id, go => go.AddComponent<MeshRenderer>()));
        item.IsGrabbable = true;
        item.IsUsable = !weapon;
        item.IsWeapon = weapon;
        item.IsStackeable = stack > 0;
        item.Amount = stack > 0 ? stack : 1;
        item.MaxAmount = stack > 0 ? stack : 1;
        item.ItemDescription = new List<ItemDescription>();
        foreach (LanguagesEnum lang in System.Enum.GetValues(typeof(LanguagesEnum)))
        {
            item.ItemDescription.Add(new ItemDescription(lang) { description = description ?? id });
        }
        return asset;
    }

    // A music track: a placeholder clip registered under its address, with its loop points.
    public static AudioClipWithLoop Music(string address, float length, float loopStart, float loopEnd)
    {
        EngineHost.RegisterAsset(address, Build.Clip(address, length));
        return Serialized(new AudioClipWithLoop
        {
            adressableClipName = address,
            loopStartSeconds = (int)loopStart,
            loopEndSeconds = (int)loopEnd,
        });
    }

    // The pistol the hall holds: a hitscan weapon held in the right hand.
    static GameObject s_pistol;

    public static GameObject PistolPrefab()
    {
        if (s_pistol == null)
        {
            s_pistol = EngineHost.CreatePrefab("Pistol", go =>
            {
                GameObject mesh = Build.Go("PistolMesh", go.transform);
                Transform tip = Build.Go("Tip", mesh.transform).transform;
                tip.localPosition = new Vector3(0f, 0f, 0.2f);
                WeaponBase weapon = go.AddComponent<WeaponBase>();
                weapon.RightHandMesh = mesh;
                RaycastWeaponBehaviour fire = go.AddComponent<RaycastWeaponBehaviour>();
                Build.Set(fire, "weaponTip", tip);
                Build.Set(fire, "m_damage", 40f);
                Build.Set(fire, "m_whatCanHit", System.Enum.Parse(typeof(FireWeaponBehaviour).GetNestedType("WhatCanHit", System.Reflection.BindingFlags.NonPublic), "Enemy"));
                weapon.m_weaponBehaviour = fire;
            });
        }
        return s_pistol;
    }
}
