/*
 * Coroutine helper that polls the base layer of an Animator once per frame until its current state
 * carries the given tag. A null Animator ends it at once.
 */
using System.Collections;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
  public static class AnimUtil
  {
    public static IEnumerator WaitForAnimStateTag(Animator anim, string tagCheck)
    {
      if (anim == null)
      {
        yield break;
      }
      var animState = anim.GetCurrentAnimatorStateInfo(0);
      while (!animState.IsTag(tagCheck))
      {
        yield return null;
        animState = anim.GetCurrentAnimatorStateInfo(0);
      }
    }
  }
}
