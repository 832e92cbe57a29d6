/*
 * Orders gold storages by free space, most first; differences below one unit compare as equal.
 */
using System.Collections.Generic;

// implements IComparer interface
internal class BuildingGoldStorageFreeComparison : IComparer<BuildingGoldStorage>
{
    public int Compare(BuildingGoldStorage x, BuildingGoldStorage y)
    {
        float xSpare = x.GoldCapacity - x.Gold;
        float ySpare = y.GoldCapacity - y.Gold;
        return (int)(ySpare - xSpare);
    }
}
