/*
 * Serializable settings for one tutorial step: its text, a delay of 0 to 10 seconds, its type, its
 * direction and its path points.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class TutorialStep
{
    public string stepDescription;
    [Range(0, 10)]
    public float delay;
    public TutorialStepType stepType;
    public PointAtDirection pointAtDirection;

	public List<Transform> positionPoints;
}
