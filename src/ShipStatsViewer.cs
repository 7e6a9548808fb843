/*
 * Shows the player's ship stats as four bars plus the weapon name, and stores itself in a static
 * field in Awake so other code can reach it. LoadStats keeps the player, fills the bars and sets
 * the animator's Visible flag. ProjectUpgrade previews an item's bonuses on top of the cached
 * totals, and HideProjected or another ReloadStats clears that preview.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ShipStatsViewer : MonoBehaviour
{
    public static ShipStatsViewer shipStatsViewer;

    public Text weaponName;

    public ShipStatsDisplay damageMeter;
    public ShipStatsDisplay fireRateMeter;
    public ShipStatsDisplay turretsMeter;
    public ShipStatsDisplay speedMeter;

    private ShipStats total;
    private ShipStats max;

    private Player player;

    private void Awake()
    {
        shipStatsViewer = this;
    }

    public IEnumerator LoadStats(Player player)
    {
        this.player = player;

        ReloadStats();

        GetComponent<Animator>().SetBool("Visible", true);
        // The bars are already filled at this point, so the wait only delays when the coroutine
        // finishes.
        yield return new WaitForSeconds(1);
    }

    /// <summary>
    /// Rereads current and maximum stats from the ship, so LoadStats must have set the player
    /// first.
    /// </summary>
    public void ReloadStats(bool UpdateCurrent = false)
    {
        total = player.ship.Stats;
        max = player.ship.maxStats;


        damageMeter.LoadStats(max.damage, total.damage);
        fireRateMeter.LoadStats(max.cooldownReduction, total.cooldownReduction);
        turretsMeter.LoadStats(max.turrets, total.turrets);
        speedMeter.LoadStats(max.speed, total.speed);
        weaponName.text = player.ship.weapon.Name;

        // Any blue preview from an earlier ProjectUpgrade is cleared after the bars are redrawn.
        HideProjected();
    }

    /// <summary>
    /// Uses the total and max cached by the last ReloadStats, so the preview reflects the ship only
    /// as of that refresh.
    /// </summary>
    public void ProjectUpgrade(ShipStats addedMod)
    {
        damageMeter.ShowProjected(max.damage, total.damage, addedMod.damage);
        fireRateMeter.ShowProjected(max.cooldownReduction, total.cooldownReduction, addedMod.cooldownReduction);
        turretsMeter.ShowProjected(max.turrets, total.turrets, addedMod.turrets);
        speedMeter.ShowProjected(max.speed, total.speed, addedMod.speed);
    }

    public void HideProjected()
    {
        damageMeter.HideProjected();
        fireRateMeter.HideProjected();
        turretsMeter.HideProjected();
        speedMeter.HideProjected();
    }

    public void HideStats()
    {
        GetComponent<Animator>().SetBool("Visible", false);
    }
}
