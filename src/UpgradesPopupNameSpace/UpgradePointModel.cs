/*
 * Serializable holder for the player's upgrade point count.
 */
using UnityEngine;
using System;

namespace UpgradesPopupNameSpace
{
    [Serializable]
    public class UpgradePointModel
    {
        public int Points { get; set; }
    }
}
