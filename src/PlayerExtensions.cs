/*
 * Stores truck attributes as two custom properties of a Photon player: a byte array under "tab"
 * and a short array under "tas". MultiplayerMatchmaker reads both keys when remote properties
 * change.
 */
using ExitGames.Client.Photon;
using UnityEngine;


/// <summary>
/// Useful for setting a player's truck attributes as a value in the custom properties of the Player.
/// </summary>
public static class PlayerExtensions
{

    /// <summary>
    /// Both keys must be present, otherwise the defaults are returned. A stored value of another
    /// type throws InvalidCastException.
    /// </summary>
    public static MultiplayerTruckAttributes GetTruckAttributes(this PhotonPlayer player)
    {
        object multiplayerTruckAttributesBytes, multiplayerTruckAttributesShorts;
        if (player.customProperties.TryGetValue("tab", out multiplayerTruckAttributesBytes) && player.customProperties.TryGetValue("tas", out multiplayerTruckAttributesShorts))
        {
            return new MultiplayerTruckAttributes((byte[])multiplayerTruckAttributesBytes, (short[])multiplayerTruckAttributesShorts);
        }
        else
        {
            return new MultiplayerTruckAttributes().GetDefaults();
        }
    }

    /// <summary>
    /// Only logs a warning when not connectedAndReady and continues anyway. It writes to
    /// PhotonNetwork.player whichever player it is called on.
    /// </summary>
    public static void SetTruckAtrributes(this PhotonPlayer player, MultiplayerTruckAttributes newAttributes)
    {
        if (!PhotonNetwork.connectedAndReady)
        {
            Debug.LogWarning("SetTruckAtrributes was called in state: " + PhotonNetwork.connectionStateDetailed + ". Not connectedAndReady.");
        }
        PhotonPlayer localPlayer = PhotonNetwork.player;
        Hashtable hashtable = new Hashtable() { { "tab", newAttributes.GetByteArray() },
                                                { "tas", newAttributes.GetShortArray() } };

        localPlayer.SetCustomProperties(hashtable);
    }
}
