/*
 * Controls the shop: Spawn activates it idle with signs off, and Show marks shopping available,
 * raises OnEnter and starts the InPlay animation. The ShowItems coroutine reveals the stats
 * viewer, then each pedestal half a second apart, then the signs flipped to the player's score,
 * and only then enables sign clicks. Hide reverses this and raises OnExit only if the shop was in
 * play. playerInShop becomes true when a Ship-tagged collider enters the trigger and is reset by
 * Hide.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary> This class Should
/// show the shop
/// hide the shop
/// spawn shop items with prefabs
/// </summary>
public class Shop : MonoBehaviour
{
    public delegate void ShopHandler();
    /// <summary>
    /// Static, so subscribers stay attached across shop instances until OnDestroy clears them.
    /// </summary>
    public static event ShopHandler OnEnter, OnExit;
    public int RerollCost;
    public ShopPedestal[] ShopPedestals;
    public Animator shopKeeper;
    public PurchaseMenu purchaseMenu;
    public Transform cameraPosition;
    public SignChangeOnMoneyChange inventorySign, bankSign, exitSign;
    public ChestBank chestBank;
    Animator anim;

    public bool shoppingAvailable;
    public bool playerInShop;

    private void Awake()
    {
        // The rest of Awake still runs after deactivation, so the animator and the purchase
        // subscription are ready when Spawn re-enables the object.
        gameObject.SetActive(false);
        anim = GetComponent<Animator>();
        purchaseMenu.OnPurchase += CheerShopKeeper;

        shoppingAvailable = false;
        playerInShop = false;
    }

    void OnTriggerEnter(Collider other)
    {
        if(other.tag == "Ship")
        {
            playerInShop = true;
        }
    }

    void CheerShopKeeper()
    {
        shopKeeper.SetTrigger("Cheer");
    }
    

    public void Spawn()
    {
        gameObject.SetActive(true);
        anim.SetBool("InPlay", false);
        exitSign.ActivateSign(false);
        bankSign.ActivateSign(false);
        inventorySign.ActivateSign(false);
    }

    public void Show()
    {
        shoppingAvailable = true;
        // Sign colliders and the chest bank stay off until ShowItems turns them on at the end.
        SetSignActive(false);

        if (OnEnter != null)
            OnEnter();

        anim.SetBool("InPlay", true);
        shopKeeper.SetBool("Paddling", true);

        SetSignActive(false);
    }

    public void Hide()
    {
        shoppingAvailable = false;
        ShipStatsViewer.shipStatsViewer.HideStats();

        //Hide shop pedestals
        for (int i = 0; i < ShopPedestals.Length; i++)
            ShopPedestals[i].GetComponent<Animator>().SetBool("Visible", false);

        // Guards OnExit so it fires once per shown shop even if Hide is called again.
        if(anim.GetBool("InPlay"))
        {

            anim.SetBool("InPlay", false);

            if (OnExit != null)
                OnExit();
        }

        playerInShop = false;
    }

    void DisableGameObject()
    {
        gameObject.SetActive(false);
    }

    IEnumerator ShowItems()
    {
        //Show player stats
        if (ShipStatsViewer.shipStatsViewer)
            StartCoroutine(ShipStatsViewer.shipStatsViewer.LoadStats(Player.player));

        //Show shop pedestals
        for (int i = 0; i < ShopPedestals.Length; i++)
        {
            ShopPedestals[i].LoadItem();
            ShopPedestals[i].GetComponent<Animator>().SetBool("Visible", true);
            // Staggers the pedestals so they appear one after another.
            yield return new WaitForSeconds(.5f);
        }

        //Wave
        shopKeeper.SetTrigger("ShowWares");
        shopKeeper.SetBool("Paddling", false);

        //Show and update signs
        exitSign.ActivateSign(true);
        bankSign.ActivateSign(true);
        inventorySign.ActivateSign(true);
        yield return new WaitForSeconds(.5f);
        // Each sign updates to the current score after it has been shown.
        exitSign.FlipSign(Player.player.Score);
        bankSign.FlipSign(Player.player.Score);
        inventorySign.FlipSign(Player.player.Score);

        SetSignActive(true);
    }

    public void ReRollPedestals()
    {
        // A reroll happens only when the score covers its cost; equal score is enough.
        if(Player.player.Score >= RerollCost)
        {
            Player.player.Score -= RerollCost;
            for (int i = 0; i < ShopPedestals.Length; i++)
                if (ShopPedestals[i].gameObject.activeSelf)
                    ShopPedestals[i].LoadItem(true);
        }
    }

    /// <summary>
    /// Switches every clickable shop element together; ShopPedestal.OnPointerClick passes false so
    /// nothing else can be clicked while the purchase menu is open.
    /// </summary>
    public void SetSignActive(bool state)
    {
        inventorySign.EnableCollider(state);
        bankSign.EnableCollider(state);
        chestBank.SetActivity(state);
        exitSign.EnableCollider(state);
    }

    private void OnDestroy()
    {
        OnEnter = null;
        OnExit = null;
    }
}
