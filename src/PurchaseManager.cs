/*
 * Keeps the truck-upgrade shopping cart and the per-truck record of what has been bought.
 * Selection methods first take the previous pick for the same slot out of the cart, using the
 * pending records in lastUpgrade. They then ask CheckIfOwned against upgradeUnlocks and add
 * unbought items at their price, while owned ones go in at no cost or not at all. ShoppingCart
 * groups items by CartPurchaseType, rebuilds per-category sums in SetMoneyLabels and writes them
 * to ShoppingCartGUI. Checkout spends money per item, sets flags through Unlock and saves, with
 * UpgradeUnlocks turning those flags to and from a delimited string for SaveManager.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text.RegularExpressions;

/// <summary>
/// All state is static, so every caller shares one cart, one unlock table and one set of pending
/// picks; nothing lives on the component instance itself.
/// </summary>
public class PurchaseManager : MonoBehaviour
{
    /// <summary>
    /// Null until Init runs; the suspension overload of CheckIfOwned calls Init itself when it
    /// finds this null, but the other CheckIfOwned overloads and every Unlock overload dereference
    /// it directly for most types.
    /// </summary>
    public static UpgradeUnlocks upgradeUnlocks;
    /// <summary>
    /// Paint ids currently in the cart: AddItemToCart adds them, RemoveItemFromCart takes them out,
    /// and CheckIfOwned treats any id here as owned. It is cleared on checkout and when the paint
    /// category is dropped from the cart.
    /// </summary>
    public static List<int> paintUnlocks = new List<int>();
    /// <summary>
    /// Remembers the unowned pick now in the cart for each slot, so the next pick in that slot can
    /// remove it before adding its own.
    /// </summary>
    public static LastUpgrade lastUpgrade = new LastUpgrade();
    public static ShoppingCart shoppingCart = new ShoppingCart();

    /// <summary>
    /// Single slots hold one pending pick or null, and part slots hold lists because SelectUpgrades
    /// places several parts at once. A null slot means nothing unowned is pending there, so the
    /// next selection in that slot removes nothing from the cart.
    /// </summary>
    public class LastUpgrade
    {
        public Upgrade suspensionFrontType;
        public Upgrade suspensionFrontWidth;
        public Upgrade suspensionFrontHeight;
        public Upgrade suspensionRearType;
        public Upgrade suspensionRearWidth;
        public Upgrade suspensionRearHeight;
        public Upgrade tireType;
        public Upgrade tireWidth;
        public Upgrade tireHeight;
        public Upgrade rimType;
        public Upgrade rimHeight;
        public Upgrade traction;
        public Upgrade power;
        public Upgrade brakes;
        public List<Upgrade> partsBed = new List<Upgrade>();
        public List<Upgrade> partsBody = new List<Upgrade>();
        public List<Upgrade> partsFrontBumper = new List<Upgrade>();
        public List<Upgrade> partsFrontFender = new List<Upgrade>();
        public List<Upgrade> partsHood = new List<Upgrade>();
        public List<Upgrade> partsMirror = new List<Upgrade>();
        public List<Upgrade> partsRearBumper = new List<Upgrade>();
        public List<Upgrade> partsRearFender = new List<Upgrade>();
        public List<Upgrade> partsSlider = new List<Upgrade>();
    }

    /// <summary>
    /// Record of one pending pick: which slot it belongs to, which option id, and the price noted
    /// for it.
    /// </summary>
    public class Upgrade
    {
        public CartPurchaseType type;
        public int id;
        public int cost;

        public Upgrade(CartPurchaseType type, int id, int cost)
        {
            this.type = type;
            this.id = id;
            this.cost = cost;
        }
    }

    /// <summary>
    /// Replaces the parts selection for one part type with a new set of parts. The list must be
    /// non-empty and all of one type, since upgrades[0] alone decides which pending list is
    /// cleared; an empty list throws on the first index before anything runs.
    /// </summary>
    public static void SelectUpgrades(List<Upgrade> upgrades)
    {
        // The old pending parts of this type leave the cart before the new ones are added, so a
        // reselection never stacks on top of the previous one.
        switch (upgrades[0].type)
        {
            case CartPurchaseType.PartsBed:
                RemovePartsListFromCart(lastUpgrade.partsBed);
                break;
            case CartPurchaseType.PartsBody:
                RemovePartsListFromCart(lastUpgrade.partsBody);
                break;
            case CartPurchaseType.PartsFrontBumper:
                RemovePartsListFromCart(lastUpgrade.partsFrontBumper);
                break;
            case CartPurchaseType.PartsFrontFender:
                RemovePartsListFromCart(lastUpgrade.partsFrontFender);
                break;
            case CartPurchaseType.PartsHood:
                RemovePartsListFromCart(lastUpgrade.partsHood);
                break;
            case CartPurchaseType.PartsMirror:
                RemovePartsListFromCart(lastUpgrade.partsMirror);
                break;
            case CartPurchaseType.PartsRearFender:
                RemovePartsListFromCart(lastUpgrade.partsRearFender);
                break;
            case CartPurchaseType.PartsRearBumper:
                RemovePartsListFromCart(lastUpgrade.partsRearBumper);
                break;
            case CartPurchaseType.PartsSlider:
                RemovePartsListFromCart(lastUpgrade.partsSlider);
                break;
            default:
                break;
        }
        // An id of -1 in the first entry means deselect: the old parts are already out of the
        // cart, nothing new goes in, and the GUI calls at the end are skipped.
        if (upgrades[0].id == -1)
            return;
        // Only the last entry is added with lastItem true, so the cart batches the costs and
        // animates them once. Example: a part at 100, an owned part and a part at 250 add 100,
        // then 0, then 250, and the last call animates a single 350.
        for (int i = 0; i < upgrades.Count; i++)
        {
            // Owned parts still go into the cart, at cost 0, but are not recorded in a lastUpgrade
            // list.
            if (CheckIfOwned(upgrades[i].type, upgrades[i].id))
            {
                if (i == upgrades.Count - 1)
                    shoppingCart.AddItemToCart(upgrades[i].type, upgrades[i].id, 0);
                else
                    shoppingCart.AddItemToCart(upgrades[i].type, upgrades[i].id, 0, -1, false);
                Debug.Log(upgrades[i].type.ToString() + string.Empty + upgrades[i].id + " Is Owned");
            }
            else
            {
                // Recording the unowned part lets the next call for this type take it back out
                // through RemovePartsListFromCart.
                switch (upgrades[i].type)
                {
                    case CartPurchaseType.PartsBed:
                        lastUpgrade.partsBed.Add(upgrades[i]);
                        break;
                    case CartPurchaseType.PartsBody:
                        lastUpgrade.partsBody.Add(upgrades[i]);
                        break;
                    case CartPurchaseType.PartsFrontBumper:
                        lastUpgrade.partsFrontBumper.Add(upgrades[i]);
                        break;
                    case CartPurchaseType.PartsFrontFender:
                        lastUpgrade.partsFrontFender.Add(upgrades[i]);
                        break;
                    case CartPurchaseType.PartsHood:
                        lastUpgrade.partsHood.Add(upgrades[i]);
                        break;
                    case CartPurchaseType.PartsMirror:
                        lastUpgrade.partsMirror.Add(upgrades[i]);
                        break;
                    case CartPurchaseType.PartsRearFender:
                        lastUpgrade.partsRearFender.Add(upgrades[i]);
                        break;
                    case CartPurchaseType.PartsRearBumper:
                        lastUpgrade.partsRearBumper.Add(upgrades[i]);
                        break;
                    case CartPurchaseType.PartsSlider:
                        lastUpgrade.partsSlider.Add(upgrades[i]);
                        break;
                    default:
                        break;
                }
                // The cart entry carries the part's own cost, and only the final entry triggers
                // the icon, animation and label refresh.
                if (i == upgrades.Count - 1)
                    shoppingCart.AddItemToCart(upgrades[i].type, upgrades[i].id, upgrades[i].cost);
                else
                    shoppingCart.AddItemToCart(upgrades[i].type, upgrades[i].id, upgrades[i].cost, -1, false);
            }
        }
        // totalCost here is the value SetMoneyLabels computed during the final AddItemToCart
        // above.
        ShoppingCartGUI.Instance.WaitBeforeHiding(shoppingCart.totalCost);
        ShoppingCartGUI.Instance.TurnOffCategoryIcons();
    }

    /// <summary>
    /// Takes every pending part in the list out of the cart and empties the list. Labels refresh
    /// only on the last removal, and the returned costs are summed into one removal animation.
    /// Example: pending parts at 100 and 250 return 100 and 250, so one 350 animation plays. An
    /// empty list does nothing beyond the Clear.
    /// </summary>
    public static void RemovePartsListFromCart(List<Upgrade> upgrades)
    {
        int amount = 0;
        for (int i = 0; i < upgrades.Count; i++)
        {
            if (i == upgrades.Count - 1)
            {
                // Passing true for the last item makes RemoveItemFromCart refresh the labels once,
                // after all parts are gone.
                amount += shoppingCart.RemoveItemFromCart(upgrades[i].type, upgrades[i].id, true, true);
            }
            else
            {
                amount += shoppingCart.RemoveItemFromCart(upgrades[i].type, upgrades[i].id, true, false);
            }
        }
        // A total of zero, as with only free or unmatched parts, plays no animation.
        if (amount != 0)
            ShoppingCartGUI.Instance.AnimateRemoveMoney(PurchaseCategory.Parts, amount);
        // Cleared after removal so the same parts are not removed a second time by a later call.
        upgrades.Clear();
    }

    //Cart Items

    public static void SelectUpgrade(CartPurchaseType type, int id, int cost)
    {
        // Selects one option for a single-choice slot or a powertrain level. The old pick for the
        // slot leaves the cart first; then an owned option just clears the slot's pending record,
        // while an unowned one is recorded and added to the cart at the cost argument.
        // newItemSpecial, set on a powertrain step-down, keeps the chosen level from being added a
        // second time.
        bool newItemSpecial = false;
        // Each of these slots can have only one pending option, so the previous pick is removed by
        // its id before the new one is considered.
        switch (type)
        {
            case CartPurchaseType.RimHeight:
                if (lastUpgrade.rimHeight != null)
                    shoppingCart.RemoveItemFromCart(type, lastUpgrade.rimHeight.id);
                break;
            case CartPurchaseType.RimType:
                if (lastUpgrade.rimType != null)
                    shoppingCart.RemoveItemFromCart(type, lastUpgrade.rimType.id);
                break;
            case CartPurchaseType.SuspensionFrontType:
                if (lastUpgrade.suspensionFrontType != null)
                    shoppingCart.RemoveItemFromCart(type, lastUpgrade.suspensionFrontType.id);
                break;
            case CartPurchaseType.SuspensionRearType:
                if (lastUpgrade.suspensionRearType != null)
                    shoppingCart.RemoveItemFromCart(type, lastUpgrade.suspensionRearType.id);
                break;
            case CartPurchaseType.TireHeight:
                if (lastUpgrade.tireHeight != null)
                    shoppingCart.RemoveItemFromCart(type, lastUpgrade.tireHeight.id);
                break;
            case CartPurchaseType.TireType:
                if (lastUpgrade.tireType != null)
                    shoppingCart.RemoveItemFromCart(type, lastUpgrade.tireType.id);
                break;
            case CartPurchaseType.TireWidth:
                if (lastUpgrade.tireWidth != null)
                    shoppingCart.RemoveItemFromCart(type, lastUpgrade.tireWidth.id);
                break;
            // Each level stepped up stays in the cart, as each is bought in turn. Stepping down to a
            // lower id drops every level above it, so the cart holds the levels up to the new one.
            case CartPurchaseType.Brakes:
                // Example: pending brakes at level 4 and a pick of 2 remove levels 4 and 3 from
                // the cart. Level 2 is already there from stepping up, so newItemSpecial stops a
                // second copy. Levels that are not in the cart are simply not found and nothing
                // changes for them.
                if (lastUpgrade.brakes != null && lastUpgrade.brakes.id > id)
                {
                    for (int level = lastUpgrade.brakes.id; level > id; level--)
                        shoppingCart.RemoveItemFromCart(type, level);
                    newItemSpecial = true;
                }
                if (id < 1)
                {
                    newItemSpecial = true;
                }
                break;
            case CartPurchaseType.Traction:
                // Same stepping rule as brakes, applied to traction levels.
                if (lastUpgrade.traction != null && lastUpgrade.traction.id > id)
                {
                    Debug.Log("lastId: " + lastUpgrade.traction.id + "    id: " + id);
                    for (int level = lastUpgrade.traction.id; level > id; level--)
                        shoppingCart.RemoveItemFromCart(type, level);
                    newItemSpecial = true;
                }
                if (id < 1)
                {
                    newItemSpecial = true;
                }
                break;
            case CartPurchaseType.Power:
                // Same stepping rule as brakes, applied to power levels.
                if (lastUpgrade.power != null && lastUpgrade.power.id > id)
                {
                    for (int level = lastUpgrade.power.id; level > id; level--)
                        shoppingCart.RemoveItemFromCart(type, level);
                    newItemSpecial = true;
                }
                if (id < 1)
                {
                    newItemSpecial = true;
                }
                break;
        }

        // Owned options cost nothing, so the slot's pending record is cleared and nothing is
        // added; a later pick in this slot then has no pending item of its own to remove.
        if (CheckIfOwned(type, id))
        {
            switch (type)
            {
                case CartPurchaseType.RimHeight:
                    lastUpgrade.rimHeight = null;
                    break;
                case CartPurchaseType.RimType:
                    lastUpgrade.rimType = null;
                    break;
                case CartPurchaseType.SuspensionFrontType:
                    lastUpgrade.suspensionFrontType = null;
                    break;
                case CartPurchaseType.SuspensionRearType:
                    lastUpgrade.suspensionRearType = null;
                    break;
                case CartPurchaseType.TireHeight:
                    lastUpgrade.tireHeight = null;
                    break;
                case CartPurchaseType.TireType:
                    lastUpgrade.tireType = null;
                    break;
                case CartPurchaseType.TireWidth:
                    lastUpgrade.tireWidth = null;
                    break;
                case CartPurchaseType.Brakes:
                    lastUpgrade.brakes = null;
                    break;
                case CartPurchaseType.Traction:
                    lastUpgrade.traction = null;
                    break;
                case CartPurchaseType.Power:
                    lastUpgrade.power = null;
                    break;
                default:
                    break;
            }
            Debug.Log(type.ToString() + string.Empty + id + " Is Owned");
        }
        else
        {
            // The current truck's price table supplies the recorded cost for the wheel and
            // suspension-type slots; the powertrain records keep the passed cost instead.
            UpgradeClasses.UpgradePricesJson prices = TruckMainMaster.Instance.upgradePrices;
            switch (type)
            {
                case CartPurchaseType.RimHeight:
                    lastUpgrade.rimHeight = new Upgrade(type, id, prices.RimSize);
                    break;
                case CartPurchaseType.RimType:
                    lastUpgrade.rimType = new Upgrade(type, id, prices.RimStyle);
                    break;
                case CartPurchaseType.SuspensionFrontType:
                    lastUpgrade.suspensionFrontType = new Upgrade(type, id, prices.IFS);
                    break;
                case CartPurchaseType.SuspensionRearType:
                    lastUpgrade.suspensionRearType = new Upgrade(type, id, prices.IFS);
                    break;
                case CartPurchaseType.TireHeight:
                    lastUpgrade.tireHeight = new Upgrade(type, id, prices.TiresHeight);
                    break;
                case CartPurchaseType.TireType:
                    lastUpgrade.tireType = new Upgrade(type, id, prices.TireStyle);
                    break;
                case CartPurchaseType.TireWidth:
                    lastUpgrade.tireWidth = new Upgrade(type, id, prices.TireWidth);
                    break;
                case CartPurchaseType.Traction:
                    lastUpgrade.traction = new Upgrade(type, id, cost);
                    break;
                case CartPurchaseType.Brakes:
                    lastUpgrade.brakes = new Upgrade(type, id, cost);
                    break;
                case CartPurchaseType.Power:
                    lastUpgrade.power = new Upgrade(type, id, cost);
                    break;
                default:
                    break;
            }
            // Skipped after a powertrain step-down, where the chosen level is already in the cart;
            // the cart entry always uses the cost argument, not the recorded price.
            if (!newItemSpecial)
                shoppingCart.AddItemToCart(type, id, cost);
        }
    }

    /// <summary>
    /// Selects a width or lift option of one suspension. suspId is stored as the item id with
    /// optionId alongside it, and ownership is checked per pair of the two. The earlier pick is
    /// removed from the cart by suspension id alone, through the two-argument RemoveItemFromCart.
    /// </summary>
    public static void SelectUpgrade(CartPurchaseType type, int suspId, int cost, int optionId)
    {
        switch (type)
        {
            case CartPurchaseType.SuspensionFrontHeight:
                if (lastUpgrade.suspensionFrontHeight != null)
                    shoppingCart.RemoveItemFromCart(type, lastUpgrade.suspensionFrontHeight.id);
                break;
            case CartPurchaseType.SuspensionRearWidth:
                if (lastUpgrade.suspensionRearWidth != null)
                    shoppingCart.RemoveItemFromCart(type, lastUpgrade.suspensionRearWidth.id);
                break;
            case CartPurchaseType.SuspensionFrontWidth:
                if (lastUpgrade.suspensionFrontWidth != null)
                    shoppingCart.RemoveItemFromCart(type, lastUpgrade.suspensionFrontWidth.id);
                break;
            case CartPurchaseType.SuspensionRearHeight:
                if (lastUpgrade.suspensionRearHeight != null)
                    shoppingCart.RemoveItemFromCart(type, lastUpgrade.suspensionRearHeight.id);
                break;
            default:
                break;
        }

        // An owned pair only clears the pending record, and nothing is added to the cart.
        if (CheckIfOwned(type, suspId, optionId))
        {
            switch (type)
            {
                case CartPurchaseType.SuspensionFrontHeight:
                    lastUpgrade.suspensionFrontHeight = null;
                    break;
                case CartPurchaseType.SuspensionRearWidth:
                    lastUpgrade.suspensionRearWidth = null;
                    break;
                case CartPurchaseType.SuspensionFrontWidth:
                    lastUpgrade.suspensionFrontWidth = null;
                    break;
                case CartPurchaseType.SuspensionRearHeight:
                    lastUpgrade.suspensionRearHeight = null;
                    break;
                default:
                    break;
            }
        }
        else
        {
            // Recorded prices come from the suspension width and height entries of the current
            // truck's price table.
            UpgradeClasses.UpgradePricesJson prices = TruckMainMaster.Instance.upgradePrices;
            switch (type)
            {
                case CartPurchaseType.SuspensionFrontHeight:
                    lastUpgrade.suspensionFrontHeight = new Upgrade(type, suspId, prices.SuspensionHeight);
                    break;
                case CartPurchaseType.SuspensionRearWidth:
                    lastUpgrade.suspensionRearWidth = new Upgrade(type, suspId, prices.SuspensionWidth);
                    break;
                case CartPurchaseType.SuspensionFrontWidth:
                    lastUpgrade.suspensionFrontWidth = new Upgrade(type, suspId, prices.SuspensionWidth);
                    break;
                case CartPurchaseType.SuspensionRearHeight:
                    lastUpgrade.suspensionRearHeight = new Upgrade(type, suspId, prices.SuspensionHeight);
                    break;
                default:
                    break;
            }
            // optionId travels with the cart item so Checkout can route it to the three-argument
            // Unlock.
            shoppingCart.AddItemToCart(type, suspId, cost, optionId);
        }
    }

    public static void SelectUpgrade(CartPurchaseType type, string id)
    {
        if (CheckIfOwned(type, id))
        {

        }
    }

    //Upgrades

    public static void Unlock(CartPurchaseType type, string id)
    {
        switch (type)
        {
            default:
                break;
        }
    }

    /// <summary>
    /// Sets the bought flag for one option; Checkout calls it for each cart item that has no
    /// optionId. All part types share one parts table keyed by part number, and Paint sets nothing
    /// here. Assigning through the dictionary indexer adds a missing id as a new key rather than
    /// throwing.
    /// </summary>
    public static void Unlock(CartPurchaseType type, int id)
    {
        switch (type)
        {
            case CartPurchaseType.Brakes:
                upgradeUnlocks.brakes[id] = true;
                break;
            case CartPurchaseType.Paint:
                break;
            case CartPurchaseType.PartsBody:
            case CartPurchaseType.PartsFrontBumper:
            case CartPurchaseType.PartsRearBumper:
            case CartPurchaseType.PartsMirror:
            case CartPurchaseType.PartsFrontFender:
            case CartPurchaseType.PartsRearFender:
            case CartPurchaseType.PartsSlider:
            case CartPurchaseType.PartsBed:
            case CartPurchaseType.PartsHood:
                upgradeUnlocks.parts[id] = true;
                break;
            case CartPurchaseType.Power:
                upgradeUnlocks.power[id] = true;
                break;
            case CartPurchaseType.RimHeight:
                upgradeUnlocks.rimHeight[id] = true;
                break;
            case CartPurchaseType.RimType:
                upgradeUnlocks.rimType[id] = true;
                break;
            case CartPurchaseType.SuspensionFrontType:
                upgradeUnlocks.suspensionFrontType[id] = true;
                break;
            case CartPurchaseType.SuspensionRearType:
                upgradeUnlocks.suspensionRearType[id] = true;
                break;
            case CartPurchaseType.TireHeight:
                upgradeUnlocks.tireHeight[id] = true;
                break;
            case CartPurchaseType.TireType:
                upgradeUnlocks.tireType[id] = true;
                break;
            case CartPurchaseType.TireWidth:
                upgradeUnlocks.tireWidth[id] = true;
                break;
            case CartPurchaseType.Traction:
                upgradeUnlocks.traction[id] = true;
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Sets the flag for one width or lift option of one suspension. suspId indexes the array, so a
    /// value outside its length throws, while a new optionId is added as a key.
    /// </summary>
    public static void Unlock(CartPurchaseType type, int suspId, int optionId)
    {
        switch (type)
        {
            case CartPurchaseType.SuspensionFrontHeight:
                upgradeUnlocks.suspensionFrontHeight[suspId][optionId] = true;
                break;
            case CartPurchaseType.SuspensionRearWidth:
                upgradeUnlocks.suspensionRearWidth[suspId][optionId] = true;
                break;
            case CartPurchaseType.SuspensionFrontWidth:
                upgradeUnlocks.suspensionFrontWidth[suspId][optionId] = true;
                break;
            case CartPurchaseType.SuspensionRearHeight:
                upgradeUnlocks.suspensionRearHeight[suspId][optionId] = true;
                break;
            default:
                break;
        }
    }

    //Upgrades
    public static bool CheckIfOwned(CartPurchaseType type, string id)
    {
        bool isUnlocked = false;
        return isUnlocked;
    }

    /// <summary>
    /// Reads the bought flag for one option. Brakes, power and traction level 0 count as owned
    /// without a lookup, and paint counts as owned while its id sits in paintUnlocks, which
    /// includes paint already in the cart. Other lookups use the dictionary indexer, so an id
    /// missing from a table throws KeyNotFoundException, and any type not listed returns false.
    /// </summary>
    public static bool CheckIfOwned(CartPurchaseType type, int id)
    {
        bool isUnlocked = false;
        switch (type)
        {
            case CartPurchaseType.Brakes:
                if (id == 0)
                {
                    isUnlocked = true;
                }
                else
                {
                    isUnlocked = upgradeUnlocks.brakes[id];
                }
                break;
            case CartPurchaseType.Paint:
                if (paintUnlocks.Contains(id))
                {
                    isUnlocked = true;
                }
                break;
            case CartPurchaseType.PartsBody:
            case CartPurchaseType.PartsFrontBumper:
            case CartPurchaseType.PartsRearBumper:
            case CartPurchaseType.PartsMirror:
            case CartPurchaseType.PartsFrontFender:
            case CartPurchaseType.PartsRearFender:
            case CartPurchaseType.PartsSlider:
            case CartPurchaseType.PartsBed:
            case CartPurchaseType.PartsHood:
                // Every part type reads the one shared parts table, so a part number is owned or
                // not regardless of which part type asks.
                isUnlocked = upgradeUnlocks.parts[id];
                break;
            case CartPurchaseType.Power:
                if (id == 0)
                {
                    isUnlocked = true;
                }
                else
                {
                    isUnlocked = upgradeUnlocks.power[id];
                }
                break;
            case CartPurchaseType.RimHeight:
                isUnlocked = upgradeUnlocks.rimHeight[id];
                break;
            case CartPurchaseType.RimType:
                isUnlocked = upgradeUnlocks.rimType[id];
                break;
            case CartPurchaseType.SuspensionFrontType:
                isUnlocked = upgradeUnlocks.suspensionFrontType[id];
                break;
            case CartPurchaseType.SuspensionRearType:
                isUnlocked = upgradeUnlocks.suspensionRearType[id];
                break;
            case CartPurchaseType.TireHeight:
                isUnlocked = upgradeUnlocks.tireHeight[id];
                break;
            case CartPurchaseType.TireType:
                isUnlocked = upgradeUnlocks.tireType[id];
                break;
            case CartPurchaseType.TireWidth:
                isUnlocked = upgradeUnlocks.tireWidth[id];
                break;
            case CartPurchaseType.Traction:
                if (id == 0)
                {
                    isUnlocked = true;
                }
                else
                {
                    isUnlocked = upgradeUnlocks.traction[id];
                }
                break;
            default:
                break;
        }

        return isUnlocked;
    }

    /// <summary>
    /// Same check for suspension width and lift options, indexed first by suspension and then by
    /// option. It loads upgradeUnlocks on first use, which the other overloads do not.
    /// </summary>
    public static bool CheckIfOwned(CartPurchaseType type, int suspId, int optionId)
    {
        if (upgradeUnlocks == null)
        {
            Init();
        }
        bool isUnlocked = false;
        switch (type)
        {
            case CartPurchaseType.SuspensionFrontHeight:
                isUnlocked = upgradeUnlocks.suspensionFrontHeight[suspId][optionId];
                break;
            case CartPurchaseType.SuspensionRearWidth:
                isUnlocked = upgradeUnlocks.suspensionRearWidth[suspId][optionId];
                break;
            case CartPurchaseType.SuspensionFrontWidth:
                isUnlocked = upgradeUnlocks.suspensionFrontWidth[suspId][optionId];
                break;
            case CartPurchaseType.SuspensionRearHeight:
                isUnlocked = upgradeUnlocks.suspensionRearHeight[suspId][optionId];
                break;
            default:
                break;
        }

        return isUnlocked;
    }

    /// <summary>
    /// Loads the unlock flags saved under the current truck's name. With nothing saved it builds
    /// the defaults from the truck's setup and saves them at once, so later loads read the same
    /// table back instead of rebuilding it.
    /// </summary>
    public static void Init()
    {
        string savedUnlocks = SaveManager.LoadUpgradeUnlocks(TruckMainSlave.Instance.name);
        if (savedUnlocks.Equals(string.Empty))
        {
            upgradeUnlocks = new UpgradeUnlocks();
            SaveManager.SaveUpgradeUnlocks(TruckMainSlave.Instance.name, upgradeUnlocks.GetSaveString());
        }
        else
        {
            upgradeUnlocks = new UpgradeUnlocks(savedUnlocks);
        }

    }


    public class TruckUnlocks
    {
        public Dictionary<string, bool> truck = new Dictionary<string, bool>();
    }

    /// <summary>
    /// Holds the cart: items grouped into one ShoppingCartCategory per CartPurchaseType, plus
    /// per-category cost sums that SetMoneyLabels rebuilds from the items and writes to the GUI.
    /// </summary>
    public class ShoppingCart
    {
        public int powertrainCost;
        public int paintCost;
        public int suspensionCost;
        public int partsCost;
        public int tiresCost;
        /// <summary>
        /// Sum of the five category costs as of the last SetMoneyLabels call; Checkout compares the
        /// player's money against it.
        /// </summary>
        public int totalCost;
        /// <summary>
        /// Costs added since the last item flagged as last, so a batch of additions is animated as
        /// one sum and then reset to zero.
        /// </summary>
        private int costOfCurrentPurchases = 0;

        public List<ShoppingCartCategory> shoppingCartCategories = new List<ShoppingCartCategory>();

        /// <summary>
        /// Maps a purchase type to its GUI category; any type not listed falls back to Tires.
        /// </summary>
        private PurchaseCategory GetItemCategory(CartPurchaseType type)
        {
            PurchaseCategory category = PurchaseCategory.Tires;
            switch (type)
            {
                case CartPurchaseType.PartsBody:
                case CartPurchaseType.PartsFrontBumper:
                case CartPurchaseType.PartsRearBumper:
                case CartPurchaseType.PartsMirror:
                case CartPurchaseType.PartsFrontFender:
                case CartPurchaseType.PartsRearFender:
                case CartPurchaseType.PartsSlider:
                case CartPurchaseType.PartsBed:
                case CartPurchaseType.PartsHood:
                    category = PurchaseCategory.Parts;
                    break;
                case CartPurchaseType.Power:
                case CartPurchaseType.Traction:
                case CartPurchaseType.Brakes:
                    category = PurchaseCategory.Powertrain;
                    break;
                case CartPurchaseType.Paint:
                    category = PurchaseCategory.Paint;
                    break;
                case CartPurchaseType.TireType:
                case CartPurchaseType.TireWidth:
                case CartPurchaseType.TireHeight:
                case CartPurchaseType.RimType:
                case CartPurchaseType.RimHeight:
                    category = PurchaseCategory.Tires;
                    break;
                case CartPurchaseType.SuspensionFrontType:
                case CartPurchaseType.SuspensionFrontWidth:
                case CartPurchaseType.SuspensionFrontHeight:
                case CartPurchaseType.SuspensionRearType:
                case CartPurchaseType.SuspensionRearWidth:
                case CartPurchaseType.SuspensionRearHeight:
                    category = PurchaseCategory.Suspension;
                    break;
                default:
                    break;
            }
            return category;
        }

        /// <summary>
        /// Adds one item to the category for its type, creating that category on first use; if
        /// several categories share the type, the item goes into each. Paint ids are also put in
        /// paintUnlocks. The cost is batched in costOfCurrentPurchases, and only a call with
        /// lastItem true turns on the icon, animates the batch if nonzero and refreshes the labels.
        /// optionId defaults to -1, meaning no suspension option.
        /// </summary>
        public void AddItemToCart(CartPurchaseType type, int id, int cost, int optionId = -1, bool lastItem = true)
        {
            if (type == CartPurchaseType.Paint)
            {
                paintUnlocks.Add(id);
            }
            if (shoppingCartCategories.Count > 0)
            {
                bool addedItem = false;
                foreach (ShoppingCartCategory category in shoppingCartCategories)
                {
                    if (type == category.partType)
                    {
                        category.shoppingCartItems.Add(new ShoppingCartItem(type, id, cost, optionId));
                        addedItem = true;
                    }
                }
                if (!addedItem)
                {
                    ShoppingCartCategory newCategory = new ShoppingCartCategory(type);
                    newCategory.shoppingCartItems.Add(new ShoppingCartItem(type, id, cost, optionId));
                    shoppingCartCategories.Add(newCategory);
                }
            }
            else
            {
                ShoppingCartCategory newCategory = new ShoppingCartCategory(type);
                newCategory.shoppingCartItems.Add(new ShoppingCartItem(type, id, cost, optionId));
                shoppingCartCategories.Add(newCategory);
            }
            // Batched even when lastItem is false, so costs from earlier calls in a batch are not
            // lost.
            costOfCurrentPurchases += cost;
            // The icon and animation use the category of this last item for the whole batch.
            if (lastItem && costOfCurrentPurchases != 0)
            {
                ShoppingCartGUI.Instance.TurnOnCategoryIcon(GetItemCategory(type));
                ShoppingCartGUI.Instance.AnimateAddMoney(GetItemCategory(type), costOfCurrentPurchases);
                costOfCurrentPurchases = 0;
            }
            if (lastItem)
                SetMoneyLabels(lastItem);
        }

        /// <summary>
        /// Rebuilds each category sum from the items in the cart rather than adjusting it, then
        /// writes all five sums and the total to the GUI. The format {0:N00} gives a grouped number
        /// with no decimals, so 12345 shows as 12,345 under a culture that groups with commas.
        /// </summary>
        public void SetMoneyLabels(bool lastItem = false)
        {
            // Zeroing first makes every sum depend only on the items now in the cart, which also
            // overwrites the subtractions the remove methods make.
            paintCost = partsCost = powertrainCost = suspensionCost = tiresCost = 0;

            foreach (ShoppingCartCategory category in shoppingCartCategories)
            {
                foreach (ShoppingCartItem item in category.shoppingCartItems)
                {
                    switch (GetItemCategory(item.type))
                    {
                        case PurchaseCategory.Paint:
                            paintCost += item.cost;
                            break;
                        case PurchaseCategory.Parts:
                            partsCost += item.cost;
                            break;
                        case PurchaseCategory.Powertrain:
                            powertrainCost += item.cost;
                            break;
                        case PurchaseCategory.Suspension:
                            suspensionCost += item.cost;
                            break;
                        case PurchaseCategory.Tires:
                            tiresCost += item.cost;
                            break;
                        default:
                            break;
                    }
                }
            }

            ShoppingCartGUI.Instance.powertrainCost.text = string.Format("{0:N00}", powertrainCost);
            powertrainCost.ToString();
            ShoppingCartGUI.Instance.paintCost.text = string.Format("{0:N00}", paintCost);
            paintCost.ToString();
            ShoppingCartGUI.Instance.partsCost.text = string.Format("{0:N00}", partsCost);
            partsCost.ToString();
            ShoppingCartGUI.Instance.tiresCost.text = string.Format("{0:N00}", tiresCost);
            tiresCost.ToString();
            ShoppingCartGUI.Instance.suspensionCost.text = string.Format("{0:N00}", suspensionCost);
            suspensionCost.ToString();

            // Example: powertrain 500, parts 350 and the rest zero give a total of 850, shown as
            // "- 850".
            totalCost = powertrainCost + paintCost + partsCost + tiresCost + suspensionCost;
            ShoppingCartGUI.Instance.totalCost.text = "- " + string.Format("{0:N00}", totalCost);
            // The total turns red when it exceeds the player's money, the same comparison Checkout
            // uses to refuse a purchase.
            if (totalCost > MoneyManager.CurrentMoney)
            {
                ShoppingCartGUI.Instance.totalCost.color = Color.red;
            }
            else
            {
                ShoppingCartGUI.Instance.totalCost.color = Color.white;
            }
            ShoppingCartGUI.Instance.currentMoney.text = string.Format("{0:N00}", MoneyManager.CurrentMoney);
        }

        /// <summary>
        /// Drops the category for one exact type. If none matches, the fresh placeholder is not in
        /// the list and Remove changes nothing; if several match, the last one found is removed.
        /// </summary>
        public void RemoveCategoryFromCart(CartPurchaseType type)
        {
            ShoppingCartCategory shoppingCartCategoryToRemove = new ShoppingCartCategory();
            foreach (ShoppingCartCategory category in shoppingCartCategories)
            {
                if (type == category.partType)
                {
                    shoppingCartCategoryToRemove = category;
                }
            }
            shoppingCartCategories.Remove(shoppingCartCategoryToRemove);
        }

        /// <summary>
        /// Empties every type in one GUI category. The refund amount is read from the category sum
        /// before SetMoneyLabels rebuilds it, since afterward that sum would be zero. Unless the
        /// call comes from cancel or purchase, the saved state for the category is reloaded through
        /// SaveManager. For suspension, frontOrRear limits which types are removed.
        /// </summary>
        public void RemoveCategoryFromCart(PurchaseCategory cat, bool isCancelOrPurchase = false, FrontOrRear frontOrRear = FrontOrRear.Both)
        {
            int amount = 0;
            switch (cat)
            {
                case PurchaseCategory.Paint:
                    RemoveCategoryFromCart(CartPurchaseType.Paint);
                    amount = paintCost;
                    // Paint ids in the cart live in paintUnlocks, so they are cleared along with
                    // the paint category.
                    paintUnlocks.Clear();
                    if (!isCancelOrPurchase)
                        SaveManager.LoadColors();
                    break;
                case PurchaseCategory.Parts:
                    RemoveCategoryFromCart(CartPurchaseType.PartsBed);
                    RemoveCategoryFromCart(CartPurchaseType.PartsBody);
                    RemoveCategoryFromCart(CartPurchaseType.PartsFrontBumper);
                    RemoveCategoryFromCart(CartPurchaseType.PartsFrontFender);
                    RemoveCategoryFromCart(CartPurchaseType.PartsHood);
                    RemoveCategoryFromCart(CartPurchaseType.PartsMirror);
                    RemoveCategoryFromCart(CartPurchaseType.PartsRearBumper);
                    RemoveCategoryFromCart(CartPurchaseType.PartsRearFender);
                    RemoveCategoryFromCart(CartPurchaseType.PartsSlider);
                    amount = partsCost;
                    if (!isCancelOrPurchase)
                        SaveManager.LoadParts();
                    break;
                case PurchaseCategory.Powertrain:
                    RemoveCategoryFromCart(CartPurchaseType.Brakes);
                    RemoveCategoryFromCart(CartPurchaseType.Power);
                    RemoveCategoryFromCart(CartPurchaseType.Traction);
                    amount = powertrainCost;
                    if (!isCancelOrPurchase)
                    {
                        SaveManager.LoadPowertrain();
                        // After the saved powertrain is reloaded, pending power, traction and
                        // brakes records take the current option levels, so a later step-down in
                        // SelectUpgrade counts down from the restored level.
                        if (PurchaseManager.lastUpgrade.power != null)
                            PurchaseManager.lastUpgrade.power.id = TruckMainMaster.Instance.currentPowertrainOption.power;
                        if (PurchaseManager.lastUpgrade.traction != null)
                            PurchaseManager.lastUpgrade.traction.id = TruckMainMaster.Instance.currentPowertrainOption.traction;
                        if (PurchaseManager.lastUpgrade.brakes != null)
                            PurchaseManager.lastUpgrade.brakes.id = TruckMainMaster.Instance.currentPowertrainOption.brakes;
                    }
                    break;
                case PurchaseCategory.Suspension:
                    switch (frontOrRear)
                    {
                        case FrontOrRear.Front:
                            RemoveCategoryFromCart(CartPurchaseType.SuspensionFrontHeight);
                            RemoveCategoryFromCart(CartPurchaseType.SuspensionFrontType);
                            RemoveCategoryFromCart(CartPurchaseType.SuspensionFrontWidth);
                            break;
                        case FrontOrRear.Rear:
                            RemoveCategoryFromCart(CartPurchaseType.SuspensionRearHeight);
                            RemoveCategoryFromCart(CartPurchaseType.SuspensionRearType);
                            RemoveCategoryFromCart(CartPurchaseType.SuspensionRearWidth);
                            break;
                        case FrontOrRear.Both:
                            RemoveCategoryFromCart(CartPurchaseType.SuspensionFrontHeight);
                            RemoveCategoryFromCart(CartPurchaseType.SuspensionFrontType);
                            RemoveCategoryFromCart(CartPurchaseType.SuspensionFrontWidth);

                            RemoveCategoryFromCart(CartPurchaseType.SuspensionRearHeight);
                            RemoveCategoryFromCart(CartPurchaseType.SuspensionRearType);
                            RemoveCategoryFromCart(CartPurchaseType.SuspensionRearWidth);
                            break;
                        default:
                            break;
                    }
                    amount = suspensionCost;
                    if (!isCancelOrPurchase)
                    {
                        // Both the suspension choices and their tuning are reloaded, so the truck
                        // returns to its saved suspension setup.
                        SaveManager.LoadSuspensions();
                        SaveManager.LoadSuspensionsTuning();
                    }
                    break;
                case PurchaseCategory.Tires:
                    RemoveCategoryFromCart(CartPurchaseType.RimHeight);
                    RemoveCategoryFromCart(CartPurchaseType.RimType);
                    RemoveCategoryFromCart(CartPurchaseType.TireHeight);
                    RemoveCategoryFromCart(CartPurchaseType.TireType);
                    RemoveCategoryFromCart(CartPurchaseType.TireWidth);
                    amount = tiresCost;
                    if (!isCancelOrPurchase)
                        SaveManager.LoadWheels();
                    break;
                default:
                    break;
            }
            // Labels are refreshed before the animation, and a zero amount plays none.
            SetMoneyLabels(true);
            if (amount != 0)
                ShoppingCartGUI.Instance.AnimateRemoveMoney(cat, amount);
        }

        /// <summary>
        /// Removes one item by type and id, subtracts its cost from the category sum, refreshes the
        /// labels and animates the refund. If nothing matches, the placeholder item is not in the
        /// list, Remove changes nothing, and the zero amount plays no animation. If several items
        /// share the id, the last one found is removed.
        /// </summary>
        public void RemoveItemFromCart(CartPurchaseType type, int id)
        {
            int amount = 0;
            PurchaseCategory cat = PurchaseCategory.Paint;
            ShoppingCartItem itemToRemove = new ShoppingCartItem();
            foreach (ShoppingCartCategory category in shoppingCartCategories)
            {
                if (type == category.partType)
                {
                    foreach (ShoppingCartItem item in category.shoppingCartItems)
                    {
                        if (id == item.id)
                        {
                            itemToRemove = item;
                            amount = item.cost;
                            cat = GetItemCategory(type);
                            switch (cat)
                            {
                                case PurchaseCategory.Paint:
                                    paintCost -= item.cost;
                                    paintUnlocks.Remove(id);
                                    break;
                                case PurchaseCategory.Parts:
                                    partsCost -= item.cost;
                                    break;
                                case PurchaseCategory.Powertrain:
                                    powertrainCost -= item.cost;
                                    break;
                                case PurchaseCategory.Suspension:
                                    suspensionCost -= item.cost;
                                    break;
                                case PurchaseCategory.Tires:
                                    tiresCost -= item.cost;
                                    break;
                                default:
                                    break;
                            }
                        }
                    }
                    // Removal waits until the inner loop ends, because a List must not change
                    // while a foreach walks it.
                    category.shoppingCartItems.Remove(itemToRemove);
                    // SetMoneyLabels rebuilds all sums from the items left, so the labels match
                    // the cart after each matching category.
                    SetMoneyLabels(true);
                    if (amount != 0)
                        ShoppingCartGUI.Instance.AnimateRemoveMoney(cat, amount);
                }
            }
        }

        /// <summary>
        /// Batch form used by RemovePartsListFromCart. It removes like the overload above but plays
        /// no animation, refreshes labels only when isLastItem is true, and returns the item's cost
        /// (0 if none matched) so the caller can animate one total.
        /// </summary>
        public int RemoveItemFromCart(CartPurchaseType type, int id, bool isParts, bool isLastItem)
        {
            int amount = 0;
            PurchaseCategory cat = PurchaseCategory.Paint;
            ShoppingCartItem itemToRemove = new ShoppingCartItem();
            foreach (ShoppingCartCategory category in shoppingCartCategories)
            {
                if (type == category.partType)
                {
                    foreach (ShoppingCartItem item in category.shoppingCartItems)
                    {
                        if (id == item.id)
                        {
                            itemToRemove = item;
                            amount = item.cost;
                            cat = GetItemCategory(type);
                            switch (cat)
                            {
                                case PurchaseCategory.Paint:
                                    paintCost -= item.cost;
                                    paintUnlocks.Remove(id);
                                    break;
                                case PurchaseCategory.Parts:
                                    partsCost -= item.cost;
                                    break;
                                case PurchaseCategory.Powertrain:
                                    powertrainCost -= item.cost;
                                    break;
                                case PurchaseCategory.Suspension:
                                    suspensionCost -= item.cost;
                                    break;
                                case PurchaseCategory.Tires:
                                    tiresCost -= item.cost;
                                    break;
                                default:
                                    break;
                            }
                        }
                    }
                    category.shoppingCartItems.Remove(itemToRemove);
                }
            }
            if (isLastItem)
                SetMoneyLabels(true);
            return amount;
        }

        /// <summary>
        /// Removes the first item matching both id and optionId from each category of the type,
        /// without touching sums, labels or animation.
        /// </summary>
        public void RemoveItemFromCart(CartPurchaseType type, int id, int optionId)
        {
            foreach (ShoppingCartCategory category in shoppingCartCategories)
            {
                if (type == category.partType)
                {
                    foreach (ShoppingCartItem item in category.shoppingCartItems)
                    {
                        if (id == item.id && optionId == item.optionId)
                        {
                            // Breaking right after Remove keeps the foreach from advancing over
                            // the changed list, which would throw.
                            category.shoppingCartItems.Remove(item);
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Resets the cart through the GUI's remove calls for all five categories, each given true,
        /// then resets the grid, hides the checkout buttons and reloads the truck through
        /// TruckSelectionGUI.
        /// </summary>
        public void ClearCart()
        {
            ShoppingCartGUI.Instance.RemovePaintPurchases(true);
            ShoppingCartGUI.Instance.RemovePartsPurchases(true);
            ShoppingCartGUI.Instance.RemovePowertrainPurchases(true);
            ShoppingCartGUI.Instance.RemoveSuspensionPurchases(true);
            ShoppingCartGUI.Instance.RemoveTiresPurchases(true);
            ShoppingCartGUI.Instance.ResetGrid();
            ShoppingCartGUI.Instance.HideCheckoutButtons();

            TruckSelectionGUI.Instance.LoadTruck(false);
        }

        /// <summary>
        /// Buys the whole cart when it is non-empty and the money covers totalCost; otherwise,
        /// including with an empty cart, it opens the in-app purchase screen. Each item's cost is
        /// spent on its own, and its flag is set through Unlock. The unlock table and every saved
        /// look are then written, and the cart cleared.
        /// </summary>
        public void Checkout()
        {
            if (shoppingCartCategories.Count > 0 && MoneyManager.CurrentMoney >= totalCost)
            {
                foreach (ShoppingCartCategory category in shoppingCartCategories)
                {
                    foreach (ShoppingCartItem item in category.shoppingCartItems)
                    {
                        MoneyManager.SpendMoney(item.cost);
                        // An optionId of -1 marks an item without a suspension option; any other
                        // value sends the pair to the suspension overload of Unlock.
                        if (item.optionId == -1)
                        {
                            PurchaseManager.Unlock(item.type, item.id);
                        }
                        else
                        {
                            PurchaseManager.Unlock(item.type, item.id, item.optionId);
                        }
                    }
                }
                // The recorded spend is the whole totalCost, the same figure checked against the
                // player's money above.
                StatisticsManager.AddToTruckMoneySpent(totalCost);

                // Paint has no flag in UpgradeUnlocks and Unlock sets nothing for it, so the
                // cart's paint ids are simply dropped here.
                paintUnlocks.Clear();

                // Unlock flags are saved under the truck's name, the same key Init loads from.
                SaveManager.SaveUpgradeUnlocks(TruckMainSlave.Instance.name, PurchaseManager.upgradeUnlocks.GetSaveString());
                SaveManager.SaveColors();
                SaveManager.SaveParts();
                SaveManager.SaveSuspensions();
                SaveManager.SaveWheels();
                SaveManager.SavePowertrain();

                ClearCart();
                // Rebuilds the sums from whatever the cart holds after ClearCart.
                SetMoneyLabels(true);
            }
            else
            {
                InAppPurchaseGUI.Instance.OpenIAPs();
            }
        }
    }

    /// <summary>
    /// One cart line; optionId is -1 for anything other than a suspension width or lift option.
    /// </summary>
    public class ShoppingCartItem
    {
        public CartPurchaseType type;
        public int id;
        public int optionId;
        public int cost;

        /// <summary>
        /// Used as a placeholder by the remove methods when no item matches.
        /// </summary>
        public ShoppingCartItem() { }

        public ShoppingCartItem(CartPurchaseType type, int id, int cost, int optionId)
        {
            this.type = type;
            this.id = id;
            this.cost = cost;
            this.optionId = optionId;
        }
    }

    /// <summary>
    /// Items of one CartPurchaseType; the cart finds categories by comparing partType.
    /// </summary>
    public class ShoppingCartCategory
    {
        public CartPurchaseType partType;
        public List<ShoppingCartItem> shoppingCartItems = new List<ShoppingCartItem>();

        /// <summary>
        /// Used as a placeholder by RemoveCategoryFromCart when no category matches.
        /// </summary>
        public ShoppingCartCategory() { }

        public ShoppingCartCategory(CartPurchaseType type)
        {
            this.partType = type;
        }
    }

    /// <summary>
    /// Bought flags for one truck, keyed by option index, or by part number for parts. The
    /// suspension width and lift tables hold one dictionary per suspension. The table is built with
    /// defaults from the truck setup or restored from a saved string.
    /// </summary>
    public class UpgradeUnlocks
    {
        public Dictionary<int, bool>[] suspensionFrontWidth;
        public Dictionary<int, bool>[] suspensionFrontHeight;
        public Dictionary<int, bool>[] suspensionRearWidth;
        public Dictionary<int, bool>[] suspensionRearHeight;
        public Dictionary<int, bool> parts = new Dictionary<int, bool>();
        public Dictionary<int, bool> power = new Dictionary<int, bool>();
        public Dictionary<int, bool> traction = new Dictionary<int, bool>();
        public Dictionary<int, bool> brakes = new Dictionary<int, bool>();
        public Dictionary<int, bool> suspensionFrontType = new Dictionary<int, bool>();
        public Dictionary<int, bool> suspensionRearType = new Dictionary<int, bool>();
        public Dictionary<int, bool> tireType = new Dictionary<int, bool>();
        public Dictionary<int, bool> tireWidth = new Dictionary<int, bool>();
        public Dictionary<int, bool> tireHeight = new Dictionary<int, bool>();
        public Dictionary<int, bool> rimType = new Dictionary<int, bool>();
        public Dictionary<int, bool> rimHeight = new Dictionary<int, bool>();

        /// <summary>
        /// Builds the default table from TruckMainSlave's current truck: the options a truck starts
        /// with are marked true and the rest false.
        /// </summary>
        public UpgradeUnlocks()
        {
            foreach (Transform bodyPart in TruckMainSlave.Instance.bodyParts.transform)
            {
                // The key is the first run of digits in the child's name, so a child named Hood12
                // gives key 12. A name without digits makes int.Parse throw, and two children with
                // the same number make Add throw.
                parts.Add(int.Parse(Regex.Match(bodyPart.name, @"\d+").Value), false);
            }

            // Thirty powertrain levels, 0 to 29, all false; level 0 is owned through the special
            // case in CheckIfOwned, not here. In a freshly built table a level of 30 or more is
            // missing and throws on lookup.
            for (int i = 0; i < 30; i++)
            {
                power.Add(i, false);
                traction.Add(i, false);
                brakes.Add(i, false);
            }

            // One dictionary per front suspension, with one entry per width option; option 0 of
            // each starts unlocked.
            suspensionFrontWidth = new Dictionary<int, bool>[TruckMainSlave.Instance.frontSuspensions.Count];
            for (int i = 0; i < suspensionFrontWidth.Length; i++)
            {
                suspensionFrontWidth[i] = new Dictionary<int, bool>();
                for (int j = 0; j < TruckMainSlave.Instance.frontSuspensions[i].suspensionOptions.widths.Count; j++)
                {
                    if (j == 0)
                        suspensionFrontWidth[i].Add(j, true);
                    else
                        suspensionFrontWidth[i].Add(j, false);
                }
            }
            // Lift options follow the same layout as widths, with option 0 of each suspension
            // unlocked.
            suspensionFrontHeight = new Dictionary<int, bool>[TruckMainSlave.Instance.frontSuspensions.Count];
            for (int i = 0; i < suspensionFrontHeight.Length; i++)
            {
                suspensionFrontHeight[i] = new Dictionary<int, bool>();
                for (int j = 0; j < TruckMainSlave.Instance.frontSuspensions[i].suspensionOptions.lifts.Count; j++)
                {
                    if (j == 0)
                        suspensionFrontHeight[i].Add(j, true);
                    else
                        suspensionFrontHeight[i].Add(j, false);
                }
            }
            // Rear suspensions repeat the front layout, sized from the rear suspension list.
            suspensionRearWidth = new Dictionary<int, bool>[TruckMainSlave.Instance.rearSuspensions.Count];
            for (int i = 0; i < suspensionRearWidth.Length; i++)
            {
                suspensionRearWidth[i] = new Dictionary<int, bool>();
                for (int j = 0; j < TruckMainSlave.Instance.rearSuspensions[i].suspensionOptions.widths.Count; j++)
                {
                    if (j == 0)
                        suspensionRearWidth[i].Add(j, true);
                    else
                        suspensionRearWidth[i].Add(j, false);
                }
            }
            suspensionRearHeight = new Dictionary<int, bool>[TruckMainSlave.Instance.rearSuspensions.Count];
            for (int i = 0; i < suspensionRearHeight.Length; i++)
            {
                suspensionRearHeight[i] = new Dictionary<int, bool>();
                for (int j = 0; j < TruckMainSlave.Instance.rearSuspensions[i].suspensionOptions.lifts.Count; j++)
                {
                    if (j == 0)
                        suspensionRearHeight[i].Add(j, true);
                    else
                        suspensionRearHeight[i].Add(j, false);
                }
            }

            // The first front and the first rear suspension types start unlocked.
            for (int i = 0; i < TruckMainSlave.Instance.frontSuspensions.Count; i++)
            {
                if (i == 0)
                    suspensionFrontType.Add(i, true);
                else
                    suspensionFrontType.Add(i, false);
            }
            for (int i = 0; i < TruckMainSlave.Instance.rearSuspensions.Count; i++)
            {
                if (i == 0)
                    suspensionRearType.Add(i, true);
                else
                    suspensionRearType.Add(i, false);
            }

            // Each wheel table unlocks only the index that the wheel setup marks as its default.
            for (int i = 0; i < TruckMainSlave.Instance.wheelOptions.wheelTypes.Count; i++)
            {
                if (i == TruckMainSlave.Instance.wheelOptions.wheelTypesDefault)
                    rimType.Add(i, true);
                else
                    rimType.Add(i, false);
            }
            for (int i = 0; i < TruckMainSlave.Instance.wheelOptions.rims.Count; i++)
            {
                if (i == TruckMainSlave.Instance.wheelOptions.rimsDefault)
                    rimHeight.Add(i, true);
                else
                    rimHeight.Add(i, false);
            }
            for (int i = 0; i < TruckMainSlave.Instance.wheelOptions.tireType.Count; i++)
            {
                if (i == TruckMainSlave.Instance.wheelOptions.tireTypesDefault)
                    tireType.Add(i, true);
                else
                    tireType.Add(i, false);
            }
            for (int i = 0; i < TruckMainSlave.Instance.wheelOptions.widths.Count; i++)
            {
                if (i == TruckMainSlave.Instance.wheelOptions.widthDefault)
                    tireWidth.Add(i, true);
                else
                    tireWidth.Add(i, false);
            }
            for (int i = 0; i < TruckMainSlave.Instance.wheelOptions.heights.Count; i++)
            {
                if (i == TruckMainSlave.Instance.wheelOptions.heightsDefault)
                    tireHeight.Add(i, true);
                else
                    tireHeight.Add(i, false);
            }
        }

        /// <summary>
        /// Field initializers build empty dictionaries first; SetUpgradesFromString then clears and
        /// refills them and builds the four suspension arrays, which stay null otherwise.
        /// </summary>
        public UpgradeUnlocks(string savedString)
        {
            SetUpgradesFromString(savedString);
        }

        /// <summary>
        /// Writes the fifteen tables as comma-separated sections in a fixed order that
        /// SetUpgradesFromString reads back by index, so both must change together. Example: power
        /// holding 0 False and 1 True gives the section 0|False#1|True.
        /// </summary>
        public string GetSaveString()
        {
            System.Text.StringBuilder upgrades = new System.Text.StringBuilder();

            upgrades.Append(CombineTypeIntoString(parts)).Append(",");
            upgrades.Append(CombineTypeIntoString(power)).Append(",");
            upgrades.Append(CombineTypeIntoString(traction)).Append(",");
            upgrades.Append(CombineTypeIntoString(brakes)).Append(",");

            upgrades.Append(CombineTypeIntoString(suspensionFrontType)).Append(",");
            upgrades.Append(CombineTypeIntoString(suspensionFrontWidth)).Append(",");
            upgrades.Append(CombineTypeIntoString(suspensionFrontHeight)).Append(",");
            upgrades.Append(CombineTypeIntoString(suspensionRearType)).Append(",");
            upgrades.Append(CombineTypeIntoString(suspensionRearWidth)).Append(",");
            upgrades.Append(CombineTypeIntoString(suspensionRearHeight)).Append(",");

            upgrades.Append(CombineTypeIntoString(tireType)).Append(",");
            upgrades.Append(CombineTypeIntoString(tireWidth)).Append(",");
            upgrades.Append(CombineTypeIntoString(tireHeight)).Append(",");
            upgrades.Append(CombineTypeIntoString(rimType)).Append(",");
            upgrades.Append(CombineTypeIntoString(rimHeight));
            return upgrades.ToString();
        }

        public void SetUpgradesFromString(string upgradeStringFromSave)
        {
            // Indices 0 to 14 match the section order of GetSaveString; a string with fewer
            // sections throws IndexOutOfRangeException.
            string[] upgrades = upgradeStringFromSave.Split(',');

            SetTypeFromString(ref parts, upgrades[0]);
            SetTypeFromString(ref power, upgrades[1]);
            SetTypeFromString(ref traction, upgrades[2]);
            SetTypeFromString(ref brakes, upgrades[3]);

            SetTypeFromString(ref suspensionFrontType, upgrades[4]);
            SetTypeFromString(ref suspensionFrontWidth, upgrades[5]);
            SetTypeFromString(ref suspensionFrontHeight, upgrades[6]);
            SetTypeFromString(ref suspensionRearType, upgrades[7]);
            SetTypeFromString(ref suspensionRearWidth, upgrades[8]);
            SetTypeFromString(ref suspensionRearHeight, upgrades[9]);

            SetTypeFromString(ref tireType, upgrades[10]);
            SetTypeFromString(ref tireWidth, upgrades[11]);
            SetTypeFromString(ref tireHeight, upgrades[12]);
            SetTypeFromString(ref rimType, upgrades[13]);
            SetTypeFromString(ref rimHeight, upgrades[14]);
        }

        /// <summary>
        /// Clears the table and refills it from key|value pairs separated by #; bool.Parse accepts
        /// the True and False that bool.ToString writes.
        /// </summary>
        void SetTypeFromString(ref Dictionary<string, bool> type, string typeString)
        {
            type.Clear();
            string[] keyValues = typeString.Split('#');
            foreach (string keyValueString in keyValues)
            {
                string[] keyValue = keyValueString.Split('|');
                Debug.Log(keyValue[0] + " , " + keyValue[1]);
                type.Add(keyValue[0], bool.Parse(keyValue[1]));
            }
        }

        /// <summary>
        /// Integer-key form of the same parsing. A piece without a '|', such as an empty section,
        /// throws when its value is read.
        /// </summary>
        void SetTypeFromString(ref Dictionary<int, bool> type, string typeString)
        {
            type.Clear();
            string[] keyValues = typeString.Split('#');
            foreach (string keyValueString in keyValues)
            {
                string[] keyValue = keyValueString.Split('|');
                type.Add(int.Parse(keyValue[0]), bool.Parse(keyValue[1]));
            }
        }

        /// <summary>
        /// Replaces the whole array with one dictionary per ^-separated group, so the number of
        /// suspensions comes from the save rather than the truck; ref lets the new array reach the
        /// field.
        /// </summary>
        void SetTypeFromString(ref Dictionary<int, bool>[] types, string typeString)
        {
            string[] lifts = typeString.Split('^');
            types = new Dictionary<int, bool>[lifts.Length];
            for (int i = 0; i < lifts.Length; i++)
            {
                string[] keyValues = lifts[i].Split('#');
                types[i] = new Dictionary<int, bool>();
                foreach (string keyValueString in keyValues)
                {
                    string[] keyValue = keyValueString.Split('|');
                    types[i].Add(int.Parse(keyValue[0]), bool.Parse(keyValue[1]));
                }
            }
        }

        /// <summary>
        /// Joins key|value pairs with # and trims the trailing #. An empty dictionary leaves
        /// nothing to trim, and Remove then throws ArgumentOutOfRangeException.
        /// </summary>
        string CombineTypeIntoString(Dictionary<string, bool> type)
        {
            System.Text.StringBuilder combinedString = new System.Text.StringBuilder();
            foreach (KeyValuePair<string, bool> keyValue in type)
            {
                combinedString.Append(keyValue.Key).Append("|").Append(keyValue.Value.ToString()).Append("#");
            }
            combinedString.Remove(combinedString.Length - 1, 1);
            return combinedString.ToString();
        }

        string CombineTypeIntoString(Dictionary<int, bool> type)
        {
            System.Text.StringBuilder combinedString = new System.Text.StringBuilder();
            foreach (KeyValuePair<int, bool> keyValue in type)
            {
                combinedString.Append(keyValue.Key).Append("|").Append(keyValue.Value.ToString()).Append("#");
            }
            combinedString.Remove(combinedString.Length - 1, 1);
            return combinedString.ToString();
        }

        /// <summary>
        /// Writes each suspension's pairs, trims its trailing #, adds ^, and finally trims the last
        /// ^. Example: a first suspension holding 0 True and 1 False and a second holding 0 True
        /// give 0|True#1|False^0|True.
        /// </summary>
        string CombineTypeIntoString(Dictionary<int, bool>[] types)
        {
            System.Text.StringBuilder combinedString = new System.Text.StringBuilder();
            foreach (Dictionary<int, bool> type in types)
            {
                foreach (KeyValuePair<int, bool> keyValue in type)
                {
                    combinedString.Append(keyValue.Key).Append("|").Append(keyValue.Value.ToString()).Append("#");
                }
                combinedString.Remove(combinedString.Length - 1, 1);
                combinedString.Append("^");
            }
            combinedString.Remove(combinedString.Length - 1, 1);
            return combinedString.ToString();
        }
    }
}
