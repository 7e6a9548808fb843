using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The buy window for the item on the clicked pedestal; its buttons call Purchase and Close.
/// </summary>
public class PurchaseMenu : MonoBehaviour
{
    public delegate void PurchaseHandler();
    public event PurchaseHandler OnPurchase;

    public Text Name, Price;
    public Shop shop;

    /// <summary>
    /// Projects the item's stats on the stats viewer, from the totals it last loaded.
    /// </summary>
    public void Show(Item item)
    {
        Name.text = item.Name;
        Price.text = item.Price.ToString();
        GetComponent<Animator>().SetBool("Visible", true);
        ShipStatsViewer.shipStatsViewer.ProjectUpgrade(item.shipStats);
    }

    /// <summary>
    /// Buys the item on the pedestal last clicked. Without the score nothing happens and the menu
    /// stays open.
    /// </summary>
    public void Purchase()
    {
        if (ShopPedestal.activeShopPedestal && ShopPedestal.activeShopPedestal.TryPurchase())
        {
            if (OnPurchase != null)
                OnPurchase();

            ShipStatsViewer.shipStatsViewer.ReloadStats();
            Close();
        }
    }

    public void Close()
    {
        GetComponent<Animator>().SetBool("Visible", false);
        ShipStatsViewer.shipStatsViewer.HideProjected();
        Camera.main.GetComponent<CameraFollow>().target = shop.cameraPosition;
        shop.SetSignActive(true);
    }
}
