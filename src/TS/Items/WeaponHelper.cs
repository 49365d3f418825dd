/*
 * Adds weapon behavior to an inventory item. Magazine rounds live in the item's save record, while
 * capacity, damage, crit and range values come from weapon extra data that SetWeaponExtraData must
 * supply before any of them are read. Shooting subtracts rounds per shot. Reloading moves rounds
 * either from a given ammo stack or from the inventory ammo record that the data manager finds by
 * the weapon's ammo id.
 */
using System;
using UnityEngine;

namespace TS.Items
{
    public class WeaponHelper : ItemOnGameHelper
    {
        SceneDataSO.GameItem_Weapon m_weaponExtraData;
        UserDataManager m_dataManager;

        /// <summary>
        /// Raised with the new round count before it is stored, so a handler reading
        /// currMagazineCount still sees the old value.
        /// </summary>
        public Action<int> EventcurrMagazineCount;

        public WeaponHelper(CollectableGuiItem itemOnGame, CollectableItem itemForm, CollectableItemSaveData itemSaveData) : base(itemOnGame, itemForm, itemSaveData)
        {
        }

        public string WeaponID => m_weaponExtraData.weaponId;

        public bool isWeapon => m_itemForm.IsWeapon;

        public string ammoID => m_weaponExtraData.weaponAmmoId;

        public float AimHeightReference => m_weaponExtraData.AimHeightReference;

        int magazineCapacity => m_weaponExtraData.magazineMaxRounds;
        public int currMagazineCount
        {
            get { return m_itemSaveData.WeaponAmmoRounds; }
            set
            {
                EventcurrMagazineCount?.Invoke(value);
                m_itemSaveData.WeaponAmmoRounds = value;
            }
        }
        
        /// <summary>
        /// Rounds still missing; for example, capacity 8 with 3 loaded gives 5.
        /// </summary>
        int ammoToFullLoadMagazine => magazineCapacity - currMagazineCount;

        public void SetWeaponExtraData(SceneDataSO.GameItem_Weapon gameItemWeapon, UserDataManager dataManager)
        {
            m_weaponExtraData = gameItemWeapon;
            m_dataManager = dataManager;
        }

        /// <summary>
        /// Determines whether the weapon has as many rounds as MagazineMaxRounds.
        /// </summary>
        public bool IsMagazineFull()
        {
            return currMagazineCount >= magazineCapacity;
        }

        public void DecreaseAmmoByShoot()
        {
            // Not clamped: with 1 round loaded and 2 used per shot, the count becomes -1, so
            // EnoughAmmoToShoot should be checked first.
            currMagazineCount -= AmmoUsedPerShoot;
        }

        public bool EnoughAmmoToShoot()
        {
            return currMagazineCount >= AmmoUsedPerShoot;
        }

        public float GetRateOfFire()
        {
            return m_weaponExtraData.rateOfFire;
        }

        /// <summary>
        /// Consumes ammo from the `ammo` stack to refill the weapon's magazine.
        /// Returns true if any rounds were loaded, false otherwise.
        /// </summary>
        public bool RechargeMagazineFromStack(CollectableGuiItem ammo)
        {
            // Loads the smaller of the missing rounds and the stack size. With capacity 8, 3
            // loaded and a stack of 10, it uses 5, leaving a stack of 5 and a full magazine; a
            // stack of 2 is used entirely, giving 5 rounds. The stack's amount is reduced directly
            // and the stack is not removed at zero.
            int currStackAmmoCount = ammo.Count;
            int ammoUsed = 0;
            if (ammoToFullLoadMagazine <= currStackAmmoCount)
            {
                // ammo is enough to fully load magazine.
                ammoUsed = ammoToFullLoadMagazine; 
            }
            else
            {
                // not enough to fully load magazine.
                ammoUsed = currStackAmmoCount;
            }
            // The ammo wrapper must hold item save data, since GetItemSaveData returns null
            // otherwise.
            ammo.GetItemSaveData().ItemAmmount -= ammoUsed;
            currMagazineCount += ammoUsed;
            return ammoUsed > 0;
        }

        /// <summary>
        /// Consumes ammo from inventory (if there is any) to refill the weapon's magazine. 
        /// Returns false if (1) the weapon is already had it's magazine full or (2) there is no ammo in inventory.
        /// Returns true otherwise.
        /// </summary>
        public bool RechargeMagazineFromInventory()
        {
            if (!EnoughAmmoOnInventoryToReload())
            {
                return false;
            }
            int ammoRequired = MagazineMaxRounds - currMagazineCount; // could be ammoToFullLoadMagazine but its the same
            if (ammoRequired == 0)
            {
                return false;
            }
            // With capacity 8, 6 loaded and 5 rounds in inventory, 2 are requested, leaving 3 in
            // inventory and 8 loaded. With only 1 in inventory, the magazine reaches 7 and the
            // ammo record is removed.
            currMagazineCount += GetAmmoFromInventory(ammoRequired);
            return true;
        }

        /// <summary>
        /// Consumes up to 'ammoRequested' of rounds from the player's inventory, returning the amount consumed.
        /// </summary>
        int GetAmmoFromInventory(int ammoRequested)
        {
            // Takes the requested amount when the inventory holds enough, otherwise everything
            // that is left, which the setter turns into removing the ammo record.
            if (ammoRequested <= AmmoOnInventory)
            {
                AmmoOnInventory -= ammoRequested;
                return ammoRequested;
            }
            else
            {
                ammoRequested = AmmoOnInventory;
                AmmoOnInventory = 0;
                return ammoRequested;
            }
        }

        public bool EnoughAmmoOnInventoryToReload()
        {
            return currMagazineCount < magazineCapacity && AmmoOnInventory > 0;
        }

        /// <summary>
        /// Reads and writes the amount on the data manager's inventory record for this weapon's
        /// ammo id. A missing record reads as 0 and ignores writes, and writing 0 removes the
        /// record instead of storing 0.
        /// </summary>
        int AmmoOnInventory
        {
            get
            {
                string ammoId = m_weaponExtraData.weaponAmmoId;
                CollectableItemSaveData ammo = (CollectableItemSaveData)m_dataManager.GetInventoryItemOfType(ammoId);
                if (ammo == null)
                    return 0;
                return ammo.ItemAmmount;
            }
            set
            {
                string ammoId = m_weaponExtraData.weaponAmmoId;
                CollectableItemSaveData ammo = (CollectableItemSaveData)m_dataManager.GetInventoryItemOfType(ammoId);
                if (ammo == null)
                    return;
                if (value == 0)
                {
                    m_dataManager.RemoveItem(ammo);
                    return;
                }
                ammo.ItemAmmount = value;
            }
        }

        // Shooting
        public WeaponType WeaponType => m_weaponExtraData.weaponType;

        public float Damage => m_weaponExtraData.weaponDamage;

        public float DamageMaxDistance => m_weaponExtraData.maxDamageDistance;
        public ForceOfAttack ForceOfAttack => m_weaponExtraData.forceOfAttack;

        public float AttackRange => m_weaponExtraData.attackRange;

        public float CritDamageFactor => m_weaponExtraData.critDamageFactor;

        public float CritProbability => m_weaponExtraData.critProbability;

        public float CritDamageFactorLongDistance => m_weaponExtraData.critDamageFactorLongDistance;

        public float CritPushForce => m_weaponExtraData.critPushForce;

        /// <summary>
        /// The rounds that DecreaseAmmoByShoot takes per shot and that EnoughAmmoToShoot requires.
        /// </summary>
        public int AmmoUsedPerShoot => m_weaponExtraData.ammoUsedPerShot;

        public int MagazineMaxRounds => m_weaponExtraData.magazineMaxRounds;
    }
}
