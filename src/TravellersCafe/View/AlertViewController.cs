/*
 * Each call asks the alert view whether its alert should show, stores that answer in
 * IsShowingAlert and then shows or hides the alert, so the flag and the shown state are refreshed
 * together on every call.
 */
using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    public static class AlertViewController
    {
        public static void OnUpdateFourFPS(CoreGame game, CoreGameView gameView, AlertView alertView)
        {
            if (alertView.IsShowAlert(game, gameView))
            {
                alertView.IsShowingAlert = true;
                alertView.ShowAlert(game, gameView);
            }
            else
            {
                alertView.IsShowingAlert = false;
                alertView.HideAlert(game, gameView);
            }
        }
    }
}
