/*
 * An asset listing effect objects, which can be created from the Create menu as "Effects Pool".
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "NewEffectsPool", menuName = "Effects Pool", order = 53)]
public class EffectsPool : ScriptableObject
{
    public List<Object> effects;
}
