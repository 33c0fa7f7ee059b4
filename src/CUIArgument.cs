/*
 * Empty base type for the per-stage arguments passed to CUIStage.Launch.
 */
using UnityEngine;

public abstract class CUIArgument
{
}
