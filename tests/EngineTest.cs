using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

// The engine stand-in is static state.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of every test: a clean engine and game state, and the objects a scene would hold, built by
/// path ("Canvas/PopUps/PopUpDialog") with their components.
/// </summary>
public abstract class EngineTest
{
    static readonly Dictionary<string, GameObject> roots = new Dictionary<string, GameObject>();

    protected EngineTest()
    {
        EngineHost.Reset();
        roots.Clear();
        GlobalVariables.ResetGlobalVariables();
        SoundManager.musicOn = 1;
        SoundManager.soundOn = 1;
        AndroidInterface.contactUsControl = false;
    }

    /// <summary>Finds or makes each object of the path (the first name is a root) and adds the components to the last.</summary>
    protected static GameObject Make(string path, params Type[] components)
    {
        return Make(null, path, components);
    }

    protected static GameObject Make(GameObject root, string path, params Type[] components)
    {
        Transform t = root == null ? null : root.transform;
        foreach (string part in path.Split('/'))
        {
            Transform next = t != null ? t.Find(part) : roots.TryGetValue(part, out GameObject r) && r != null ? r.transform : null;
            if (next == null)
            {
                next = new GameObject(part).transform;
                if (t == null) roots[part] = next.gameObject;
                else next.SetParent(t, false);
            }
            t = next;
        }
        foreach (Type type in components)
        {
            t.gameObject.AddComponent(type);
        }
        return t.gameObject;
    }

    protected static T Make<T>(string path) where T : Component
    {
        return Make(path, typeof(T)).GetComponent<T>();
    }

    /// <summary>An object kept out of the scene, with its components.</summary>
    protected static GameObject Prefab(string name, params Type[] components)
    {
        GameObject prefab = EngineHost.Prefab(name);
        foreach (Type type in components)
        {
            prefab.AddComponent(type);
        }
        return prefab;
    }

    /// <summary>Sets a private [SerializeField] field, as the Inspector would.</summary>
    protected static void Inspector(object target, string field, object value)
    {
        target.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(target, value);
    }

    /// <summary>The scene's Canvas with its MenuManager and the transition that LoadAdequateScene plays.</summary>
    protected static MenuManager Canvas()
    {
        Make("Canvas/TransitionScreenHolder/AnimationHolder", typeof(Animator));
        return Make<MenuManager>("Canvas");
    }

    protected static Animator TransitionOf(MenuManager menu)
    {
        return menu.transform.Find("TransitionScreenHolder/AnimationHolder").GetComponent<Animator>();
    }

    protected static bool Playing(Animator animator, string state)
    {
        return animator.GetCurrentAnimatorStateInfo(0).IsName(state);
    }

    /// <summary>A recipe of four ingredients (one a mini-game), each with the given number of tasks.</summary>
    protected static PotionRecipe Recipe(string name, int tasks = 1)
    {
        var recipe = ScriptableObject.CreateInstance<PotionRecipe>();
        recipe.name = name;
        recipe.creatureName = name;
        recipe.thumbnail = EngineHost.Sprite(name + "Thumbnail");
        GameObject creature = Prefab(name);
        Make(creature, "AnimationHolder", typeof(Animator));
        recipe.creaturePrefab = creature;
        for (int i = 0; i < 4; i++)
        {
            var ingredient = ScriptableObject.CreateInstance<MiniGameTasks>();
            for (int j = 0; j < tasks; j++)
            {
                ingredient.miniGameTasks.Add(new MiniGameTask { taskItem = EngineHost.Sprite(name + "Item" + i + j) });
            }
            recipe.ingredients.Add(ingredient);
        }
        return recipe;
    }
}
