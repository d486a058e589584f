/*
 * Pairs a crop table row with an unlock flag, which the constructor copies from the account's
 * unlock list at that moment.
 */
using System.Collections.Generic;
using UnityEngine;
using Game;

public class GrowthItemData
{
    public RofCropsRow rofCropsTable;
    public bool Isunlock;
    public GrowthItemData(RofCropsRow rofCrops)
    {
        rofCropsTable = rofCrops;
        List<int> ids = Account.Instance.AccountGameData.UnlockSeedList;
        Isunlock = ids.Contains(rofCrops.ID);
    }
}
