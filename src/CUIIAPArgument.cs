/*
 * Carries a single diamond count as a UI stage argument.
 */
using UnityEngine;

public class CUIIAPArgument : CUIArgument
{
    public int Diamond
    {
        get;
        set;
    }
}
