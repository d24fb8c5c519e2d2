/*
 * Opens the next story dialog. It reads the next story id from the game's story manager and hands
 * it, together with the story beat sub-controller, to the logic context.
 */
using UnityEngine;
using Miraren.AdorableGarden.Model;
using Miraren.UI;
using Miraren.AdorableGarden.Template;
using Miraren.AdorableGarden.View;
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden;
using Miraren;
using UnityEngine.UI;
using Miraren.View;
using Miraren.Analytics;
using Miraren.AdorableGarden.Loot;
using I2.Loc;

namespace Miraren.AdorableGarden.EventsData
{
public partial class GardenViewEventWaitForStoryDialogOpenAIHandler : GardenViewEventAIHandler{
override protected void ExecuteInternal(GardenLogicContext context, EventData myEventData){
_ = (ViewEventWaitForStoryDialogOpenData)myEventData;
var storyManager = context.Game.storyManager;
// A missing story manager also yields null here, through the null-conditional access.
var storyToOpen=storyManager?.nextStoryId;
// A null or empty id is logged as an error, and no dialog opens.
if(string.IsNullOrEmpty(storyToOpen)){
    SkyDebug.LogError($"[GardenViewEventWaitForStoryDialogOpenAIHandler].ExecuteInternal Story Id is null");
    return;
}

var storyController = context.Ai.GetAISubController<StoryBeatAISubController>();
context.OnWaitForStoryDialogOpen(storyController, storyToOpen);

}}
}
