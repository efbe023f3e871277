/*
 * Abstract ActionBase subclass with no members, so it adds nothing to ActionBase.
 */
using HutongGames.PlayMaker;

public abstract class IngameActionBase : ActionBase
{
}
