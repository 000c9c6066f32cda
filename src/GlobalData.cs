/*
 * Static state that persists across scene loads: a first-run flag, three price arrays, and
 * tutorial flags where 1 shows the tutorial and 0 marks it done.
 */
using UnityEngine;

public static class GlobalData
{
    public static bool IsFirstGame = true;

    public static int[] PriceGirl = new int[5];
    public static int[] PriceDog = new int[5];
    public static int[] PriseOther = new int[15];

    public static int IsTutorialStage1 = 1;
    public static int IsTutorialStage2 = 1;
    public static int IsTutorialStage3 = 1;

    public static int IsTutorialCollection= 1;

    public static int IsTutorialGirlGame = 1;
    public static int IsTutorialDogGame = 1;
}
