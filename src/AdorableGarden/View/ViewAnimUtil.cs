/*
 * Holds shared Animator parameter, state and tag names, plus two helpers that test or wait for the
 * current state tag of an Animator's base layer.
 */
using System.Collections;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    public static class ViewAnimUtil
    {
        public const string Param_Display = "Display";
        public const string Param_Hide = "Hide";
        public const string Param_Stop = "Stop";
        public const string Param_Reset = "Reset";
        public const string Param_Ping = "Ping";
        public const string Name_Idle = "Idle";
        public const string Tag_IsDisplayed = "IsDisplayed";
        public const string Tag_IsHidden = "IsHidden";
        public const string Param_IsInDrag = "IsInDrag";

        public static bool IsAnimStateTag(this Animator anim, string tagCheck)
        {
            if (anim == null) { return false; }

            // Only layer 0 is checked, so tags on other layers are ignored.
            var animStateInfo = anim.GetCurrentAnimatorStateInfo(0);
            return animStateInfo.IsTag(tagCheck);
        }
        public static IEnumerator WaitForAnimStateTag(this Animator anim, string tagCheck)
        {
            // Runs as a coroutine: a null animator finishes at once, and otherwise it yields one
            // frame at a time until the tag matches.
            if (anim == null) { yield break; }

            while (!anim.IsAnimStateTag(tagCheck)) {
                yield return null;
            }
        }
    }
}
