/*
 * Resolves a room id to that room's decor-set dialog table, then a decor set id to its
 * DialogSequence. Callers use the static GetDecorSetDialogDataByRoomId first, then call the
 * instance lookup on the result. Both lookups return null when nothing matches.
 */
using Miraren.TravellersCafe.View.Tutorial;
using System.Collections.Generic;
using UnityEngine;

namespace Miraren.TravellersCafe.Template {
    public class DecorSetDialogData {
        /// <summary>
        /// A process-wide cache, filled lazily on the first room lookup and never rebuilt
        /// afterwards.
        /// </summary>
        private static Dictionary<string, DecorSetDialogData> decorSetDialogDataByRoomId;
        public Dictionary<string, DialogSequence> decorSetIdToDialog;
        /// <summary>
        /// Keeps the caller's dictionary reference rather than a copy.
        /// </summary>
        public DecorSetDialogData( Dictionary<string, DialogSequence> decorSetIdToDialog) {
            this.decorSetIdToDialog = decorSetIdToDialog;
        }
        public static DecorSetDialogData GetDecorSetDialogDataByRoomId(string roomId) {
            if (decorSetDialogDataByRoomId == null) {
                // The room ids are read from CoreGameSettings on the first call only. If two of
                // those ids are equal, Add throws ArgumentException and the cache stays null.
                decorSetDialogDataByRoomId = new Dictionary<string, DecorSetDialogData>() {
                    { CoreGameSettings.GetSettings().cafeRoomId, new CafeDecorSetDialogData() },
                    { CoreGameSettings.GetSettings().bakeryRoomId, new BakeryDecorSetDialogData() },
                    { CoreGameSettings.GetSettings().campRoomId, new CampDecorSetDialogData() },
                };
            }
            // A null roomId makes ContainsKey throw ArgumentNullException instead of returning
            // null.
            if(decorSetDialogDataByRoomId.ContainsKey(roomId)) {
                return decorSetDialogDataByRoomId[roomId];
            }
            return null;
        }
        public DialogSequence GetDialogSequenceByDecorSetId(string decorSetId) {
            // A null table yields null. A null decorSetId throws at ContainsKey below.
            if(decorSetIdToDialog == null) {
                return null;
            }
            if(!decorSetIdToDialog.ContainsKey(decorSetId)) {
                return null;
            }
            return decorSetIdToDialog[decorSetId];
        }
    }
}
