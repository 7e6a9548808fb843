using UnityEngine;

/// <summary>
/// The main game's controller: steers and fires like the minigame's, but only while the player is
/// Active.
/// </summary>
public class PlayerController : MinigameController
{
    protected override void Update()
    {
        AllowInput = Player.player.playerState == PlayerState.Active;
        base.Update();
    }
}
