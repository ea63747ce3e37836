using UnityEngine;

namespace HierarchyDecoration
{
    /// <summary>
    /// A simple utility class to decorate a selected GameObject in Hierarchy.
    /// </summary>
    [DisallowMultipleComponent, AddComponentMenu("DecorationInHierarchy")]
    public class DecoratingHierarchy : MonoBehaviour
    {
        /// <summary>
        /// Editor-facing data only; nothing in this class reads its own fields.
        /// </summary>
        [Header("GameObject Custom Text Color")]
        public bool applyCustomTextColor;

        [Header("Icon")]
        public Texture icon;

        public string description;

        public Color gameObjectTextColor = new Color(1, 1, 1, 1); // white

        [Header("Background Color")]
        public bool applyBackgroundColor = true;
        public Color backgroundColor = new Color(.5f, .5f, .5f, 0.5f); // gray

        [Header("Description")]
        public bool applyDescription = true;
        public Color descriptionTextColor = new Color(1, 1, 1, 1); // white
    }
}
