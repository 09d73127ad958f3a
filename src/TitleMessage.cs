/*
 * Empty handlers for player and damage messages; any of these messages reaching this object is
 * accepted and ignored.
 */
using UnityEngine;

public class TitleMessage : MonoBehaviour
{
    void OnSetHp(PlayerControl pc)
    {
    }

    void OnSetMp(PlayerControl pc)
    {
    }

    void OnPlayerReSpawn(PlayerControl pc)
    {
    }

    void OnDamage(DamageMessage msg)
    {
    }

    void OnSpecial(PlayerControl pc)
    {
    }

    void OnDie(PlayerControl pc)
    {
    }

    void OnKill(PlayerControl pc)
    {
    }

    void OnPlayerReadyToSpawn(PlayerControl pc)
    {
    }

    void OnPlayerExplode(PlayerControl pc)
    {
    }
}
