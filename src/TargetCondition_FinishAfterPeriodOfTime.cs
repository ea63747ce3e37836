using UnityEngine;

/// <summary>
/// Done once an item has stayed inside for periodOfTime seconds in all (raking the leaves,
/// digging, watering). The time is counted per stay step (one per fixed step) and kept when the
/// item leaves; a drop alone does not finish it.
/// </summary>
public class TargetCondition_FinishAfterPeriodOfTime : TargetConditionBase
{
    [Header("Time")]
    public float periodOfTime = 2f;

    private float timeInside;

    public override bool ItemStay(ItemDrag item)
    {
        if (targetDone)
        {
            return false;
        }
        base.ItemStay(item);
        timeInside += Time.fixedDeltaTime;
        // Half a step of tolerance, so the sum of float steps finishes on step periodOfTime / step.
        if (timeInside >= periodOfTime - Time.fixedDeltaTime * 0.5f)
        {
            TargetFinished();
            return true;
        }
        return false;
    }

    public override bool ItemDropped(ItemDrag item)
    {
        return false;
    }

    public override void TargetReset()
    {
        base.TargetReset();
        timeInside = 0;
    }
}
