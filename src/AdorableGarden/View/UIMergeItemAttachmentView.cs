using DG.Tweening;
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.UI;
using Miraren.Util;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// UIMergeItemAttachmentViewExt holds its logic.
    /// </summary>
    public class UIMergeItemAttachmentView : MonoBehaviour
    {
        public enum Tweens
        {
            None,
            Heartbeat,
            SizeDownSizeUp,
            Shake,
            SizeUpFade,
        }

        HouseGame game;
        HouseGameView gameView;

        public void OnInitialize(UIMergeBoardItemView itemView, bool isGameStart) => UIMergeItemAttachmentViewExt.OnInitialize(this, itemView, isGameStart);
        public void OnDestroyRequested(UIMergeBoardItemView itemView, bool isItemDestroying) => UIMergeItemAttachmentViewExt.OnDestroyRequested(this, itemView, isItemDestroying);
        public void OnUnload(UIMergeBoardItemView itemVIew) => UIMergeItemAttachmentViewExt.OnUnload(game, gameView, this, itemVIew);
    }
}
