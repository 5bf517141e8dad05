/*
 * Two comparers order stash item records by timeStamp, one ascending and the other descending, for
 * any sort that takes an IComparer.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

class itemStashComparer : IComparer<itemStashClass.itemData>
{
    public itemStashComparer()
    {

    }

    public int Compare(itemStashClass.itemData data1, itemStashClass.itemData data2)
    {
        // Stays 1 when either argument is null, so data1 ranks after data2.
        int compare = 1;
        if ((data1 != null)&&(data2!=null))
        {
            compare = data1.timeStamp.CompareTo(data2.timeStamp);
        }
        return compare;
    }

}
class itemStashReverseComparer : IComparer<itemStashClass.itemData>
{
    public itemStashReverseComparer()
    {

    }

    public int Compare(itemStashClass.itemData data1, itemStashClass.itemData data2)
    {
        int compare = 1;
        if ((data1 != null) && (data2 != null))
        {
            // Negating reverses the order, but the null case still returns an unnegated 1.
            compare = -data1.timeStamp.CompareTo(data2.timeStamp);
        }
        return compare;
    }

}
