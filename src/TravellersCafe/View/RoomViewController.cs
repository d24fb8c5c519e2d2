/*
 * Static logic for a room's background, which is either the room template's own background prefab
 * or an override prefab set on the RoomView. Every change runs InitializeRoomBackground, which
 * stops any running transition and starts a new coroutine. The first background is placed
 * instantly; later ones play their display animation over the current one and then take its place
 * under the anchor. CurRoomBg, HidingRoomBg and RoomBgTransitionCoroutine on the RoomView hold the
 * state shared across these steps.
 */
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
public static class RoomViewController
{
    //-----------------------------------------------
    // Initialize
    //-----------------------------------------------

    public static void OnInitialize(CoreGame game, CoreGameView gameView, RoomView roomView, Room room)
    {
        InitializeRoomBackground(roomView);
    }

    //--------------------------------------
    public static void SetOverrideBackground(RoomView roomView, SkyAssetPrefab roomBgPrefab)
    {
        // Setting the same prefab again does nothing, so the transition does not replay.
        if (roomView.OverrideRoomBgPrefab != roomBgPrefab)
        {
            roomView.OverrideRoomBgPrefab = roomBgPrefab;
            InitializeRoomBackground(roomView);
        }
    }

    //--------------------------------------
    public static void RemoveOverrideBackground(RoomView roomView, SkyAssetPrefab roomBgPrefab)
    {
        // Only the override currently in place can be removed, and passing another prefab leaves
        // it untouched. After removal the room's template background comes back.
        if (roomView.OverrideRoomBgPrefab == roomBgPrefab)
        {
            roomView.OverrideRoomBgPrefab = null;
            InitializeRoomBackground(roomView);
        }
    }

    //--------------------------------------
    static void InitializeRoomBackground(RoomView roomView)
    {
        if (roomView.anchorRoomBg != null)
        {
            SkyAssetPrefab newRoomBgPrefab = roomView.OverrideRoomBgPrefab;
            // With no override, the background comes from the room template.
            if (newRoomBgPrefab == null)
                newRoomBgPrefab = RoomData.GetRoomByTemplateId(roomView.Room.templateId).roomBgPrefab;

            // A null prefab leaves the current background as it is.
            if (newRoomBgPrefab != null)
            {
                // cancel room bg transition coroutine.
                if (roomView.RoomBgTransitionCoroutine != null)
                    roomView.StopCoroutine(roomView.RoomBgTransitionCoroutine);

                //---
                roomView.RoomBgTransitionCoroutine = roomView.StartCoroutine(HandleRoomBackgroundTransition(roomView, newRoomBgPrefab));
            }
        }
    }

    static System.Collections.IEnumerator HandleRoomBackgroundTransition(RoomView roomView, SkyAssetPrefab newRoomBgPrefab)
    {
        // With no current background, the new one is shown at once through the DisplayInstant
        // trigger, and any leftover HidingRoomBg is destroyed.
        if (roomView.CurRoomBg == null) // initial state
        {
            roomView.anchorRoomBg.SetPrefab(newRoomBgPrefab);
            var anim = roomView.anchorRoomBg.AddOrGetChild<Animator>();
            roomView.CurRoomBg = anim.gameObject;
            anim.SetTrigger("DisplayInstant");

            // clear previous room
            if (roomView.HidingRoomBg != null)
            {
                Object.Destroy(roomView.HidingRoomBg);
                roomView.HidingRoomBg = null;
            }
        }
        else // transition effect
        {
            var newRoomBgAnim = newRoomBgPrefab.Instantiate<Animator>();
            newRoomBgAnim.transform.SetParent(roomView.anchorRoomBg.GetContrainerTransform(), false);
            // The new background is offset by -0.01 in z so the two backgrounds do not share a
            // depth during the effect; the offset is undone after the swap.
            newRoomBgAnim.transform.localPosition = new Vector3(newRoomBgAnim.transform.localPosition.x, newRoomBgAnim.transform.localPosition.y, newRoomBgAnim.transform.localPosition.z - 0.01f);

            // draw effect
            {
                // CurRoomBg points at the new background before the animation finishes, so a stop
                // during the wait leaves the old one in HidingRoomBg.
                roomView.HidingRoomBg = roomView.CurRoomBg;
                roomView.CurRoomBg = newRoomBgAnim.gameObject;
                newRoomBgAnim.SetTrigger("Display");
                // The coroutine waits until the new animator reaches a state tagged Displayed
                // before the old background is removed.
                yield return AnimUtil.WaitForAnimStateTag(newRoomBgAnim, "Displayed");
            }

            // clear previous room
            if (roomView.HidingRoomBg != null)
            {
                Object.Destroy(roomView.HidingRoomBg);
                roomView.HidingRoomBg = null;
            }

            // copy new background
            roomView.anchorRoomBg.SetPrefab(newRoomBgPrefab);
            // The anchor records the new prefab and adopts the already-instantiated object as its
            // child instead of spawning another copy.
            roomView.anchorRoomBg.AddChild(newRoomBgAnim.transform);
            newRoomBgAnim.transform.localPosition = new Vector3(newRoomBgAnim.transform.localPosition.x, newRoomBgAnim.transform.localPosition.y, newRoomBgAnim.transform.localPosition.z + 0.01f);
        }

        // The handle is cleared at the end so a later change does not try to stop a finished
        // coroutine.
        roomView.RoomBgTransitionCoroutine = null;
    }
}
}
