/*
 * Serializable spawn settings: item counts, and the X and Y minimum-to-maximum rectangle that map
 * content covers.
 */
using System;
[Serializable]
public class CreateItemClass
{
    public int[] StarsNum;
    public int holesNum = 50;
    public float createRange_Xmin = -10;
    public float createRange_Xmax = 50;
    public float createRange_Ymin = -10;
    public float createRange_Ymax = -10;
    public int AltarNum = 50;
}
