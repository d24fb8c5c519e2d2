using System;
using System.Reflection;
using TMPro;
using Miraren.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// The parts a view's prefab holds, for a view made from a blank prefab (the art is not part of the logic layer):
    /// each unset part a blank child (a text part a TextMeshProUGUI, a badge anchor placing a blank badge, a UIButton on its
    /// Button), each unset list of parts empty.
    /// </summary>
    public static class BlankPrefabParts
    {
        public static T Add<T>(T view) where T : Component
        {
            foreach (FieldInfo field in view.GetType().GetFields())
            {
                Type type = field.FieldType.IsArray ? field.FieldType.GetElementType() : field.FieldType;
                if (field.GetValue(view) != null || (type != typeof(GameObject) && !typeof(Component).IsAssignableFrom(type)))
                {
                    continue;
                }
                if (field.FieldType.IsArray)
                {
                    field.SetValue(view, Array.CreateInstance(type, 0));
                    continue;
                }
                if (type == typeof(TMP_Text))
                {
                    type = typeof(TextMeshProUGUI);
                }
                else if (type.IsAbstract)
                {
                    continue;
                }
                GameObject part = new GameObject(field.Name, typeof(RectTransform));
                part.transform.SetParent(view.transform, false);
                if (type == typeof(UIButton))
                {
                    part.AddComponent<Button>();
                }
                Component partComponent = type == typeof(GameObject) ? null
                    : typeof(Transform).IsAssignableFrom(type) ? part.transform
                    : part.AddComponent(type);
                (partComponent as UIAnchor)?.SetPrefab(new SkyAssetPrefab(AssetLoadType.AssetBundle, "ui/prefabs", field.Name));
                field.SetValue(view, partComponent != null ? (object)partComponent : part);
            }
            return view;
        }
    }
}
