using System.Collections.Generic;
using UnityEngine;

namespace Miraren
{
    /// <summary>
    /// Named references a prefab carries for the code that fills it ("LetterText", "Pool", "EndPoint"...).
    /// </summary>
    public class ObjectData : MonoBehaviour
    {
        public List<string> keys = new List<string>();
        public List<Object> values = new List<Object>();

        /// <summary>
        /// The object under the key (a component entry gives its object); an entry the prefab lacks is a blank child named after the key.
        /// </summary>
        public GameObject GetData(string key) => GetData<Transform>(key).gameObject;

        Object GetEntry(string key)
        {
            int index = keys.IndexOf(key);
            return index >= 0 ? values[index] : null;
        }

        /// <summary>
        /// The entry under the key as T (the component T of an entry that is an object or another component).
        /// An entry the prefab lacks is a blank child named after the key, carrying T (a text part a TextMeshProUGUI).
        /// </summary>
        public T GetData<T>(string key) where T : Component
        {
            Object data = GetEntry(key);
            if (data is T component)
            {
                return component;
            }
            GameObject obj = data as GameObject ?? (data as Component)?.gameObject;
            if (obj == null)
            {
                obj = new GameObject(key);
                obj.transform.SetParent(transform, false);
                keys.Add(key);
                values.Add(obj);
            }
            T found = obj.GetComponent<T>();
            if (found == null && typeof(T) == typeof(TMPro.TMP_Text))
            {
                return obj.AddComponent<TMPro.TextMeshProUGUI>() as T;
            }
            return found != null || typeof(T).IsAbstract ? found : obj.AddComponent<T>();
        }
    }
}
