using UnityEngine;
using UnityEngine.Rendering;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// One sprite of a floor prop, placed on one of the prop view's anchors: it is shown once the prop is bought
    /// and animates (Display, Ping) when the prop is upgraded.
    /// </summary>
    public class PropSprite : MonoBehaviour
    {
        SortingGroup _sortingGroup;
        Animator _anim;

        public SortingGroup sortingGroup
        {
            get
            {
                if (_sortingGroup == null)
                {
                    _sortingGroup = GetComponent<SortingGroup>() ?? gameObject.AddComponent<SortingGroup>();
                }
                return _sortingGroup;
            }
        }

        public Animator anim
        {
            get
            {
                if (_anim == null)
                {
                    _anim = GetComponent<Animator>() ?? gameObject.AddComponent<Animator>();
                }
                return _anim;
            }
        }

        public void SetDisplay(bool isDisplay)
        {
            gameObject.SetActive(isDisplay);
        }
    }
}
