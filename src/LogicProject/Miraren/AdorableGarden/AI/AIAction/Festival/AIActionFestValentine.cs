using Miraren;
using Miraren.Account;
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.AI.PathFinding;
using Miraren.AdorableGarden.Controller;
using Miraren.AdorableGarden.Event.Festival;
using Miraren.AdorableGarden.Event.Festival.Project.ChallengeHouse;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Promotion;
using Miraren.AdorableGarden.TurnManagement;
using Miraren.Ads;
using Miraren.Analytics;
using Miraren.Localize;
using Miraren.Misc;
using Miraren.Mvc.UnityUi.View;
using Miraren.Network.Message;
using Miraren.UI;
using Miraren.Util;
using MirarenUI2.Menu;
using MirarenUI2.Menu.Base;
using MirarenUI2.Menu.Main;
using UnityEngine;
using UnityEngine.UI;

namespace LogicProject.Miraren.AdorableGarden.AI.AIAction.Festival
{
    /// <summary>
    /// Declared with default internal access and no members, so it is visible only inside its own
    /// assembly and holds no state or logic.
    /// </summary>
    class AIActionFestValentine
    {
    }
}
