using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// A target that ItemDrag items are dragged onto. ItemDrag calls ItemEnter, ItemRub, ItemStay,
/// ItemExit and ItemDropped; this plainest condition is done when an item is dropped on it (the
/// cauldron). Once done it takes no item until TargetReset.
/// </summary>
public class TargetConditionBase : MonoBehaviour
{
    [Header("Events")]
    public UnityEvent event_TargetTriggerEnter = new UnityEvent();
    public UnityEvent event_TargetTriggerExit = new UnityEvent();
    public UnityEvent event_TargetDone = new UnityEvent();

    [Header("Effects")]
    public EEffectTriggerEnum effectTrigger;
    public List<EffectParameters> effects = new List<EffectParameters>();

    protected bool targetDone;
    // Pairs enter and exit: an item that entered while the target was done raises no exit.
    protected bool itemInside;
    // The Effect_ component of each entry of effects, by the entry's index.
    private readonly List<Component> entryEffects = new List<Component>();

    /// <summary>
    /// The item has moved into the target's collider.
    /// </summary>
    public virtual void ItemEnter(ItemDrag item)
    {
        if (targetDone || itemInside)
        {
            return;
        }
        itemInside = true;
        event_TargetTriggerEnter.Invoke();
        RunEffects(EEffectTriggerEnum.OnTriggerEnter);
    }

    /// <summary>
    /// One fixed step with the item inside while it is dragged. Returns whether the target is
    /// now done with the item.
    /// </summary>
    public virtual bool ItemStay(ItemDrag item)
    {
        if (targetDone)
        {
            return false;
        }
        RunEffects(EEffectTriggerEnum.OnTriggerStay);
        return false;
    }

    /// <summary>
    /// One drag move of the item inside the target.
    /// </summary>
    public virtual void ItemRub(ItemDrag item)
    {
        if (targetDone)
        {
            return;
        }
        RunEffects(EEffectTriggerEnum.OnRub);
    }

    /// <summary>
    /// The item has left the target's collider, or its drag is over.
    /// </summary>
    public virtual void ItemExit(ItemDrag item)
    {
        if (!itemInside)
        {
            return;
        }
        itemInside = false;
        event_TargetTriggerExit.Invoke();
    }

    /// <summary>
    /// The item was dropped inside the target. Returns whether the target is done with the item.
    /// </summary>
    public virtual bool ItemDropped(ItemDrag item)
    {
        if (targetDone)
        {
            return false;
        }
        TargetFinished();
        return true;
    }

    /// <summary>
    /// Makes the target take items again.
    /// </summary>
    public virtual void TargetReset()
    {
        targetDone = false;
    }

    protected void TargetFinished()
    {
        targetDone = true;
        event_TargetDone.Invoke();
    }

    /// <summary>
    /// Runs every effect through its own component of the Effect_ class its type names, added on
    /// this object the first time the entry runs, when the moment matches effectTrigger.
    /// </summary>
    protected void RunEffects(EEffectTriggerEnum moment)
    {
        if (moment != effectTrigger)
        {
            return;
        }
        for (int i = 0; i < effects.Count; i++)
        {
            EffectParameters parameters = effects[i];
            System.Type effectClass = EffectClass(parameters.effectType);
            if (effectClass == null)
            {
                Debug.Log("Effect not handled: " + parameters.effectType);
                continue;
            }
            while (entryEffects.Count <= i)
            {
                entryEffects.Add(null);
            }
            if (entryEffects[i] == null)
            {
                entryEffects[i] = gameObject.AddComponent(effectClass);
            }
            ((IEffectClass)entryEffects[i]).DoEffect(parameters);
        }
    }

    private static System.Type EffectClass(EffectsEnum effectType)
    {
        switch (effectType)
        {
            case EffectsEnum.ScaleIn:
                return typeof(Effect_ScaleIn);
            case EffectsEnum.ScaleOut:
                return typeof(Effect_ScaleOut);
            case EffectsEnum.FadeIn:
                return typeof(Effect_FadeIn);
            case EffectsEnum.FadeOut:
                return typeof(Effect_FadeOut);
            case EffectsEnum.EnableObject:
                return typeof(Effect_Activate);
            case EffectsEnum.DisableObject:
                return typeof(Effect_Deactivate);
            case EffectsEnum.PlayAnimation:
                return typeof(Effect_PlayAnimation);
            case EffectsEnum.FadeInByAmount:
                return typeof(Effect_FadeInByAmount);
            case EffectsEnum.FadeOutByAmount:
                return typeof(Effect_FadeOutByAmount);
            case EffectsEnum.PlayStopParticle:
                return typeof(Effect_PlayStopParticle);
            case EffectsEnum.PlayStopSound:
                return typeof(Effect_PlayStopSound);
            default:
                return null;
        }
    }
}
