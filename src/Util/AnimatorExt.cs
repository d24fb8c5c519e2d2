using System;
using UnityEngine;

namespace Miraren.Util
{
    public static class AnimatorExt
    {
        /// <summary>
        /// Whether the animator's controller has a parameter of that name and type (setting a missing one only logs in Unity).
        /// </summary>
        public static bool HasParameter(this Animator animator, string name, AnimatorControllerParameterType type)
        {
            return Array.Exists(animator.parameters, p => p.name == name && p.type == type);
        }
    }
}
