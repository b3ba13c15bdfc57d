/*
 * Game modes; Multiplayer switches the chain-target search in ElectricTowerMelee2.
 */
using System;

namespace Orb_Tower_Defense
{
    public enum GameMode
    {
        Random, Freestyle, Classic, Multiplayer
    }
}
