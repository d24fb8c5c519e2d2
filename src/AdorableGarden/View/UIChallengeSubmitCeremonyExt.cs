using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.AdorableGarden.View;

namespace Miraren.AdorableGarden.View
{

  /// <summary>
  /// Static handlers for the submission ceremony, which shows the rendered house, the challenge
  /// info, a message and the single reward chest.
  /// </summary>
  public static class UIChallengeSubmitCeremonyExt
  {

    /// <summary>
    /// Initialize with the generated house image
    /// </summary>
    /// <param name="game"></param>
    /// <param name="gameView"></param>
    /// <param name="ceremony"></param>
    /// <param name="eventDef"></param>
    /// <param name="challengeDef"></param>
    /// <param name="house"></param>
    /// <param name="msg"></param>
    public static void Initialize(
      HouseGame game, HouseGameView gameView, 
      UIChallengeSubmitCeremony ceremony, 
      HouseChallengeEventDef eventDef, HouseChallengeDef challengeDef, 
      House house, string msg, LootChest reward)
    {
      // Render house
      ceremony.houseRender.Render(game, gameView, house.houseTemplateId, true, house);
      
      // Info
      ceremony.challengeInfo.Initialize(game, gameView, eventDef, challengeDef);
      
      // AvatarMsgCeremony
      ceremony.dialogAnim.SetFloat("IsOnLeft", 1);
      
      // Msg
      ceremony.msgText.SetText(msg);
      
      // Reward
      ceremony.rewardPool.ReleaseAll();
      ceremony.rewardPool.Get<UIChestInfo>()
        .Initialize(game, gameView, reward);
    }
    
    
    
    
    /// <summary>
    /// On Claim button clicked
    /// </summary>
    /// <param name="game"></param>
    /// <param name="gameView"></param>
    /// <param name="ceremony"></param>
    public static void OnClaimButtonClick(
      HouseGame game, HouseGameView gameView, 
      UIChallengeSubmitCeremony ceremony)
    {
      ceremony.RequestClose();
    }

    /// <summary>
    /// Return the reward container if currently being shown
    /// </summary>
    public static UIChestInfo GetRewardView(UIChallengeSubmitCeremony ceremony)
    {
      if (ceremony.rewardPool.inUseCount <= 0) return null;
      return ceremony.rewardPool.GetActiveObject<UIChestInfo>(0);
    }
  }

}
