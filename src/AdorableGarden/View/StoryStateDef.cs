/*
 * Holds one story step: a dialog message, an animation name and the pause that goes with the
 * dialog.
 */
using System;
using Miraren.AdorableGarden.Model;

namespace Miraren.AdorableGarden.View
{
    public class StoryStateDef
    {
        public StoryDialogMessage dialog;
        public String animation;
        public float pause = 1.2f;
        public StoryStateDef(string animation, float dialogPause, StoryDialogMessage dialog)
        {
            this.dialog = dialog;
            this.animation = animation;
            this.pause = dialogPause;
        }

        /// <summary>
        /// With this constructor the animation stays null and the pause keeps its 1.2 default.
        /// </summary>
        public StoryStateDef(StoryDialogMessage dialog)
        {
            this.dialog = dialog;
        }
    }
}
