/*
 * Shared enums and small data types used across the mini-games: sound cue names, exit sides for
 * the Unblock board, dress-up sprite sets, effect triggers and parameters, the IEffectClass
 * contract, mini-game kinds, pointing directions and tutorial step kinds.
 */
using UnityEngine;

public enum AudioName 
{
	AccessorieApply,
	BookNextPage,
	ButtonClick,
	Correct1,
	Correct2,
	DropInWater,
	GameplayMusic,
	Hit,
	LoseScreen,
	Miss,
	OpenBook,
	Pop,
	Rake,
	Shovel,
	WaterFromCan,
	WinScreen,
}

/// <summary>
/// Side of the Unblock board where the exit marker goes; UnblockBoard turns it into a rotation, a
/// flip and an anchored position.
/// </summary>
public enum CurrentExitPosition
{
	Top,
	Bottom,
	Left,
	Right
}

public struct DressUpData
{
    public Sprite hat;
    public CapeDataStructure cape;
    public Sprite wand;
    public Sprite shoes;
}

public enum EEffectTriggerEnum
{
    OnTriggerEnter,
    OnTriggerStay,
    OnRub,
    Never
}

internal enum ETargetDoneGood
{
    UnderDone,
    DoneGood,
    OverDone
}

[System.Serializable]
public struct EffectParameters
{
    public EffectsEnum effectType;
    public GameObject gameObject;
    /// <summary>
    /// Range attributes only bound the Inspector sliders; values assigned from code are not
    /// clamped.
    /// </summary>
    [Range(0f, 5f)]
    public float duration;
    [Range(0f, 10f)]
    public float delay;
    [Range(0f, 1f)]
    public float normalizedValue;
    public string stringValue;
    public bool boolValue;
    public AudioName audioName;
}

public enum EffectsEnum
{
    ScaleIn,
    ScaleOut,
    FadeIn,
    FadeOut,
    EnableObject,
    DisableObject,
    PlayAnimation,
    FadeInByAmount,
    FadeOutByAmount,
    PlayStopParticle,
    PlayStopSound,
}

public interface IEffectClass
{
    /// <summary>
    /// Callers may omit the argument, in which case every field of the struct holds its default
    /// value.
    /// </summary>
    void DoEffect(EffectParameters effectParameters = new EffectParameters());
}

public enum MiniGamesEnum
{
    HiddenObject,
    Gardening,
    Unblock,
    MemoryGame
}

public enum PointAtDirection
{
    ToTheTop,
    ToTheBottom,
    ToTheLeft,
    ToTheRight
}

public enum TutorialStepType
{
    None,
    Drag,
    Tap,
    Shake,
    PointAt,
    Text
}
