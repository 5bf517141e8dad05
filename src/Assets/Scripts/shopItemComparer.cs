/*
 * Comparers that order shop buttons by GoldCost and item data by goldSort, ascending, for use when
 * sorting lists.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

class shopItemComparer : IComparer<itemListInfoButton>
{
    public int Compare(itemListInfoButton bnt1, itemListInfoButton bnt2)
    {
        // Stays 1 when either argument is null, so the first argument is reported as the larger
        // one.
        int numCompare = 1;

        if (bnt1 != null && bnt2 != null)
        {
            numCompare = bnt1.GoldCost.CompareTo(bnt2.GoldCost);
        }


        return numCompare;

    }
}

class shopDataComparer : IComparer<itemStashClass.itemData>
{
    public int Compare(itemStashClass.itemData data1, itemStashClass.itemData data2)
    {
        int numCompare = 1;

        if (data1 != null && data2 != null)
        {
            numCompare = data1.goldSort.CompareTo(data2.goldSort);
        }


        return numCompare;
    }
}
