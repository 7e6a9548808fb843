/*
 * Manages one shop table slot: picks a random item from its own list, shows its name and price,
 * and opens the purchase menu when clicked. The candidate list is a copy of PossibleItems that
 * only shrinks, since each load drops items whose stat is already at the ship's maximum or that
 * match the current weapon. TryPurchase charges the player's score and applies the item to the
 * ship, and activeShopPedestal records the last clicked slot.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ShopPedestal : MonoBehaviour, IPointerClickHandler
{
	public static ShopPedestal activeShopPedestal;
    public Text Name, Price;
    public Item item;
    public Transform spawnLocation;
    public PurchaseMenu purchaseMenu;
    public Shop shop;
    public Item[] PossibleItems;

    /// <summary>
    /// Working copy; removed entries never return for this pedestal.
    /// </summary>
    List<Item> possibleItems;
    Item lastItemUsed;

    public Transform cameraTarget;

    private void Awake()
    {
        possibleItems = new List<Item>(PossibleItems);
    }

    private void RemoveMaxedItems()
    {
        // Walks backwards so removing an entry does not skip the one after it.
        for (int i = possibleItems.Count - 1; i >= 0; i--)
        {
            // An item goes if any stat it raises is already maxed: damage at 5 of 5 drops every
            // item with damage above 0, even one that also adds speed.
            if(Player.player.ship.maxStats.cooldownReduction == Player.player.ship.Stats.cooldownReduction && possibleItems[i].shipStats.cooldownReduction > 0)
                possibleItems.Remove(possibleItems[i]);
            else if (Player.player.ship.maxStats.damage == Player.player.ship.Stats.damage && possibleItems[i].shipStats.damage > 0)
                possibleItems.Remove(possibleItems[i]);
            else if (Player.player.ship.maxStats.speed == Player.player.ship.Stats.speed && possibleItems[i].shipStats.speed > 0)
                possibleItems.Remove(possibleItems[i]);
            else if (Player.player.ship.maxStats.turrets == Player.player.ship.Stats.turrets && possibleItems[i].shipStats.turrets > 0)
                possibleItems.Remove(possibleItems[i]);
            else if (Player.player.ship.weapon.Name == possibleItems[i].Name)
                possibleItems.Remove(possibleItems[i]);
        }
    }

    /// <summary>
    /// This method finds a random item from the item shop and displays it on the shop table.
    /// </summary>
    public void LoadItem(bool isReroll = false)
    {
        // The previously shown instance is destroyed before a new pick.
        if (item)
            Destroy(item.gameObject);

        RemoveMaxedItems();

        // With no candidates the method returns and the pedestal shows no item.
        if(possibleItems.Count <= 0)
        {
            print("Zero possible shop items.");
            return;
        }
        // take a random item from our list and show it
        Item itemToDisplay = possibleItems[Random.Range(0, possibleItems.Count)];
        // On a reroll it redraws until the pick differs from the last one, but only with more than
        // one candidate, since a single one could never differ.
        while(isReroll && possibleItems.Count > 1 && itemToDisplay == lastItemUsed)
        {
            
            itemToDisplay = possibleItems[Random.Range(0, possibleItems.Count)];
        }
        // Stores the prefab, not the instance, which is what the reroll comparison uses.
        lastItemUsed = itemToDisplay;

        item = Instantiate(itemToDisplay);
        item.transform.SetParent(transform);
        item.transform.position = transform.position;
        Name.text = item.Name;
        Price.text = "- " + item.Price.ToString();
        gameObject.SetActive(true);
    }

    public bool TryPurchase()
    {
        Player player = Player.player;
        if (player == null)
            return false;
        Ship ship = player.ship;

        // Succeeds when the score equals or exceeds the price; otherwise nothing changes.
        if(player.Score >= item.Price)
        {
            player.Score -= item.Price;

            item.AddTo(ship);
            // Once destroyed the item reads as null, so OnPointerClick ignores further clicks on
            // this slot.
            Destroy(item.gameObject);

            GetComponent<Animator>().SetBool("Visible", false);

            return true;
        }

        return false;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (item == null)
            return;

		// Points the main camera at this pedestal while its purchase menu is open.
		Camera.main.GetComponent<CameraFollow>().target = cameraTarget;
        purchaseMenu.Show(item);
        activeShopPedestal = this;
        shop.SetSignActive(false);
    }
}
