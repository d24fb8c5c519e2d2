/*
 * After the base icon setup, creates the barn item receiver's icon and initializes the
 * SanctuaryBarnItemReceiver component on it with the game and its view. Comps of any other type
 * stop after the base call.
 */
namespace Miraren.TravellersCafe.View
{
	//==================================================
	public class DecorViewCompSanctuaryBarnItemReceiverController : DecorViewCompUIIconController
	{
		public override void OnInitialize(Core.CoreGame game, CoreGameView gameView, DecorView decorView, DecorViewComp comp)
		{
			base.OnInitialize(game, gameView, decorView, comp);

			DecorViewCompSanctuaryBarnItemReceiver itemReceiver = comp as DecorViewCompSanctuaryBarnItemReceiver;
			if (itemReceiver == null)
			{
				return;
			}

			UnityEngine.GameObject iconInstance = InstantiateIcon(game, gameView, itemReceiver);
			SanctuaryBarnItemReceiver itemReceiverView = iconInstance.GetComponent<SanctuaryBarnItemReceiver>();
			itemReceiverView.Initialize(game, gameView);
		}
	}
}
