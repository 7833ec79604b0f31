/*
 * Serializable requirement: a value, the kind and id of what is required, and whether the value is
 * a minimum, exact or maximum.
 */
using System;

[Serializable]
public class Condition
{
    public int value;
    public RequireType required;
    public string requirementID = string.Empty;
    public LimitType limitType = LimitType.EXACTLY;

    public enum LimitType
    {
        MIN,EXACTLY,MAX
    }

    public enum RequireType
    {
        NONE,
        WEAPON,
        WEAPON_LEVEL,
        SHOP_ITEM
    }


}
