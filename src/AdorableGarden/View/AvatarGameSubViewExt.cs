/*
 * Drives a two-step avatar customization screen: the YOU avatar first, then the PARTNER avatar.
 * Button handlers move between steps through SetAvatarByIndex, which relabels the confirm button,
 * stores avatarView.CurAvatarIndex and rebuilds the sprite, buttons, description and all four
 * option lists. Option clicks never change the model or the highlight themselves; they raise view
 * events on gameView when the chosen def differs from the avatar's current one. The model's change
 * events come back through the OnModelEvent handlers, which re-render the affected avatar and move
 * the highlight. CurAvatarIndex is the shared state that almost every method reads to decide which
 * avatar it is working on.
 */
using I2.Loc;
using Miraren.AdorableGarden.Template;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.UI;

namespace Miraren.AdorableGarden.View
{
using GameMode = AvatarGame.Mode;

/// <summary>
/// Holds no state of its own: everything lives in the game model and the sub view, so every method
/// receives the game, the game view and the sub view explicitly.
/// </summary>
public static class AvatarGameSubViewExt
{
    /// <summary>
    /// Opens the screen on the YOU step; going through SetAvatarByIndex also builds every option
    /// list for that avatar.
    /// </summary>
    public static void OnInitialize(AvatarGame game, AvatarGameView gameView,
            AvatarGameSubView avatarView)
    {
        SetAvatarByIndex(game, gameView, avatarView, (int)GameMode.YOU);
    }

    #region View Action
    public static void OnSelectYouButtonClick(AvatarGame game, AvatarGameView gameView,
            AvatarGameSubView avatarView)
    {
        // The guard avoids a full rebuild when YOU is already shown, since SetAvatarByIndex
        // releases and refills all four option pools.
        if (avatarView.CurAvatarIndex != (int)GameMode.YOU)
            SetAvatarByIndex(game, gameView, avatarView, (int)GameMode.YOU);
    }

    public static void OnSelectPartnerButtonClick(AvatarGame game, AvatarGameView gameView,
            AvatarGameSubView avatarView)
    {
        if (avatarView.CurAvatarIndex != (int)GameMode.PARTNER)
            SetAvatarByIndex(game, gameView, avatarView, (int)GameMode.PARTNER);
    }

    public static void OnRandomButtonClick(AvatarGame game, AvatarGameView gameView,
            AvatarGameSubView avatarView)
    {
        // Nothing on screen is refreshed here; any visible change has to arrive through the
        // OnModelEvent handlers below.
        game.RandomizeAvatarLook(avatarView.CurAvatarIndex);
    }

    public static void OnConfirmButtonClick(AvatarGame game, AvatarGameView gameView,
            AvatarGameSubView avatarView)
    {
        // The confirm button acts as Next on the YOU step and as Confirm on the PARTNER step,
        // matching the label set in SetAvatarByIndex; only the second press ends the
        // customization.
        if (avatarView.CurAvatarIndex == (int)GameMode.YOU)
        {
            SetAvatarByIndex(game, gameView, avatarView, (int)GameMode.PARTNER);
        }
        else
        {
            // The event data comes from a shared pool, and the null-conditional invoke makes the
            // press do nothing when no listener is attached.
            var viewEventData = EventDataPool.instance.GetViewEventAvatarFinalizeData();
            gameView.ViewEventAvatarFinalize?.Invoke(viewEventData);
        }
    }

    public static void OnBackButtonClick(AvatarGame game, AvatarGameView gameView,
            AvatarGameSubView avatarView)
    {
        // Any index past YOU goes back to YOU; InitializeButtons hides Back on the YOU step, so in
        // practice only PARTNER reaches this.
        if (avatarView.CurAvatarIndex > (int)GameMode.YOU)
            SetAvatarByIndex(game, gameView, avatarView, (int)GameMode.YOU);
    }
    #endregion

    #region Model Event
    public static void OnModelEventAvatarHairChanged(AvatarGame game, AvatarGameView gameView,
            AvatarGameSubView avatarView, ModelEventAvatarHairChangedData eventData)
    {
        // The changed avatar is re-rendered at its own anchor even when it is not the one being
        // edited, but the option pools only hold options for CurAvatarIndex, so only that avatar's
        // highlight is moved.
        InitializeAvatar(game, gameView, avatarView, eventData.avatarIndex);

        if (eventData.avatarIndex == avatarView.CurAvatarIndex)
        {
            UpdateOption(avatarView.hairOptionPool,
                    eventData.oldHairDefId, eventData.newHairDefId);
        }
    }

    public static void OnModelEventAvatarHairColorChanged(AvatarGame game, AvatarGameView gameView,
            AvatarGameSubView avatarView, ModelEventAvatarHairColorChangedData eventData)
    {
        InitializeAvatar(game, gameView, avatarView, eventData.avatarIndex);

        if (eventData.avatarIndex == avatarView.CurAvatarIndex)
        {
            UpdateOption(avatarView.hairColorOptionPool,
                    eventData.oldHairColor, eventData.newHairColor);
        }
    }

    public static void OnModelEventAvatarSkinColorChanged(AvatarGame game, AvatarGameView gameView,
            AvatarGameSubView avatarView, ModelEventAvatarSkinColorChangedData eventData)
    {
        InitializeAvatar(game, gameView, avatarView, eventData.avatarIndex);

        if (eventData.avatarIndex == avatarView.CurAvatarIndex)
        {
            UpdateOption(avatarView.skinOptionPool,
                    eventData.oldSkinColor, eventData.newSkinColor);
        }
    }

    public static void OnModelEventAvatarFaceChanged(AvatarGame game, AvatarGameView gameView,
            AvatarGameSubView avatarView, ModelEventAvatarFaceChangedData eventData)
    {
        InitializeAvatar(game, gameView, avatarView, eventData.avatarIndex);

        if (eventData.avatarIndex == avatarView.CurAvatarIndex)
        {
            UpdateOption(avatarView.faceOptionPool,
                    eventData.oldFaceDefId, eventData.newFaceDefId);
        }
    }
    #endregion

    /// <summary>
    /// The index must be stored before InitializeAll runs, because every step inside it reads
    /// CurAvatarIndex rather than the argument.
    /// </summary>
    private static void SetAvatarByIndex(AvatarGame game, AvatarGameView gameView,
                AvatarGameSubView avatarView, int avatarIndex)
    {
        if (avatarIndex == (int)GameMode.YOU)
            avatarView.confirmButton.buttonText.SetText(ScriptLocalization.Word.Next);
        else
            avatarView.confirmButton.buttonText.SetText(ScriptLocalization.Word.Confirm);

        avatarView.CurAvatarIndex = avatarIndex;

        InitializeAll(game, gameView, avatarView);
    }

    private static void InitializeAll(AvatarGame game, AvatarGameView gameView, AvatarGameSubView avatarView)
    {
        InitializeAvatar(game, gameView, avatarView, avatarView.CurAvatarIndex);
        InitializeButtons(game, gameView, avatarView);
        InitializeDescription(game, gameView, avatarView);
        InitializeOptions(game, gameView, avatarView);
    }

    /// <summary>
    /// YOU maps to anchorYou and any other index to anchorPartner; the selected-indicator icons
    /// follow the index passed in, not CurAvatarIndex.
    /// </summary>
    private static void InitializeAvatar(AvatarGame game, AvatarGameView gameView,
            AvatarGameSubView avatarView, int avatarIndex)
    {
        var avatar = game.GetAvatarByIndex(avatarIndex);
        var anchor = (avatarIndex == (int)GameMode.YOU) ? avatarView.anchorYou : avatarView.anchorPartner;

        // Set Active Userinterface Avatar Indicator Icon ( Your/Partner )
        avatarView.selectedYou.SetActive(avatarIndex == (int)GameMode.YOU);
        avatarView.selectedPartner.SetActive(avatarIndex != (int)GameMode.YOU);

        // The sprite prefab is attached only when the anchor is empty; later calls reuse the
        // existing child and only re-initialize it with the avatar's current look.
        if (!anchor.IsHaveChild)
        {
            var unitTemplate = UnitTemplate.GetUnitById(avatar.templateId) as AvatarUnitTemplate;
            anchor.SetPrefab(unitTemplate.spritePrefab);
        }

        var avatarSprite = anchor.AddOrGetChild<UnitSprite>();
        // The orientation flag is true for YOU and false for the partner, so the two avatars face
        // opposite ways.
        avatarSprite.SetOrientation(avatarIndex == (int)GameMode.YOU ? true : false);
        avatarSprite.GetComponent<AvatarSprite>().Initialize(game, gameView, avatar);
    }

    private static void InitializeDescription(AvatarGame game, AvatarGameView gameView,
            AvatarGameSubView avatarView)
    {
        var text = (avatarView.CurAvatarIndex == (int)GameMode.YOU)
                ? ScriptLocalization.Avatar.ChooseDescYou
                : ScriptLocalization.Avatar.ChooseDescPartner;

        avatarView.descText.SetText(text);
    }

    private static void InitializeButtons(AvatarGame game, AvatarGameView gameView,
            AvatarGameSubView avatarView)
    {
        // On the YOU step Back is hidden and the confirm and random buttons play their animation;
        // on the PARTNER step only Back is shown and no animation is replayed.
        if (avatarView.CurAvatarIndex == (int)GameMode.YOU)
        {
            avatarView.backButton.gameObject.SetActive(false);
            avatarView.confirmButton.GetComponent<Miraren.AnimSimple>().Play();
            avatarView.randomButton.GetComponent<Miraren.AnimSimple>().Play();
        }
        else
        {
            avatarView.backButton.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Each pool is released and then refilled in the order of the defs in AvatarSettingsTemplate,
    /// so the lists always mirror the template and the avatar at CurAvatarIndex.
    /// </summary>
    private static void InitializeOptions(AvatarGame game, AvatarGameView gameView,
            AvatarGameSubView avatarView)
    {
        var avatar = game.GetAvatarByIndex(avatarView.CurAvatarIndex);
        var settings = AvatarSettingsTemplate.GetTemplate();

        // Face
        avatarView.faceOptionPool.ReleaseAll();
        foreach (var def in settings.faceDefs)
        {
            var optionView = avatarView.faceOptionPool.Get<UIAvatarOptionPrefab>();
            optionView.Initialize(game, gameView, def);

            // Assigning null before subscribing drops any handler left on the view from an earlier
            // build, so a click invokes only this avatarView's callback.
            optionView.onSelected = null;
            optionView.onSelected += (defId) => OnFaceOptionSelected(game, gameView, avatarView, defId);

            // If GetAvatarByIndex returns null, the comparison is null against the def id, so no
            // face option is marked selected.
            bool selected = (avatar?.faceDefId == def.defId);
            optionView.SetSelected(selected);
        }

        // Skin Color
        avatarView.skinOptionPool.ReleaseAll();
        foreach (var def in settings.skinColorDefs)
        {
            var optionView = avatarView.skinOptionPool.Get<UIAvatarOptionColor>();
            optionView.Initialize(game, gameView, def);

            optionView.onSelected = null;
            optionView.onSelected += (defId) => OnSkinColorOptionSelected(game, gameView, avatarView, defId);

            bool selected = (avatar?.skinColorDefId == def.defId);
            optionView.SetSelected(selected);
        }

        // Hair
        avatarView.hairOptionPool.ReleaseAll();
        foreach (var def in settings.hairDefs)
        {
            var optionView = avatarView.hairOptionPool.Get<UIAvatarOptionPrefab>();
            optionView.Initialize(game, gameView, def);

            optionView.onSelected = null;
            optionView.onSelected += (defId) => OnHairOptionSelected(game, gameView, avatarView, defId);

            bool selected = (avatar?.hairDefId == def.defId);
            optionView.SetSelected(selected);
        }

        // Hair Color
        avatarView.hairColorOptionPool.ReleaseAll();
        foreach (var def in settings.hairColorDefs)
        {
            var optionView = avatarView.hairColorOptionPool.Get<UIAvatarOptionColor>();
            optionView.Initialize(game, gameView, def);

            optionView.onSelected = null;
            optionView.onSelected += (defId) => OnHairColorOptionSelected(game, gameView, avatarView, defId);

            bool selected = (avatar?.hairColorDefId == def.defId);
            optionView.SetSelected(selected);
        }
    }

    /// <summary>
    /// Moves the highlight without rebuilding the pool. It expects the two ids to differ, because
    /// an option matching oldDefId is always deselected first. Example: old "a", new "b" turns
    /// option a off and option b on and leaves the others as they are.
    /// </summary>
    private static void UpdateOption(UIObjectPool optionPool, string oldDefId, string newDefId)
    {
        var activeOptions = optionPool.GetActiveObjects<UIAvatarOption>();
        foreach (var activeOption in activeOptions)
        {
            if (activeOption.Def.defId == oldDefId)
                activeOption.SetSelected(false);
            else if (activeOption.Def.defId == newDefId)
                activeOption.SetSelected(true);
        }
    }

    /// <summary>
    /// Only raises a change request, and only when the picked face differs from the stored one;
    /// clicking the already-selected option sends nothing, so no model event comes back for it.
    /// </summary>
    private static void OnFaceOptionSelected(AvatarGame game, AvatarGameView gameView,
            AvatarGameSubView avatarView, string faceDefId)
    {
        var oldfaceDefId = game.GetAvatarByIndex(avatarView.CurAvatarIndex).faceDefId;
        if (oldfaceDefId != faceDefId)
        {
            var viewEventData = EventDataPool.instance.GetViewEventAvatarFaceChangeData(avatarView.CurAvatarIndex, faceDefId);
            gameView.ViewEventAvatarFaceChange?.Invoke(viewEventData);
        }
    }

    /// <summary>
    /// Same request-only pattern as the face handler, for the skin color.
    /// </summary>
    private static void OnSkinColorOptionSelected(AvatarGame game, AvatarGameView gameView,
            AvatarGameSubView avatarView, string skinColorDefId)
    {
        var oldfaceDefId = game.GetAvatarByIndex(avatarView.CurAvatarIndex).skinColorDefId;
        if (oldfaceDefId != skinColorDefId)
        {
            var viewEventData = EventDataPool.instance.GetViewEventAvatarSkinColorChangeData(avatarView.CurAvatarIndex, skinColorDefId);
            gameView.ViewEventAvatarSkinColorChange?.Invoke(viewEventData);
        }
    }

    /// <summary>
    /// Same request-only pattern, for the hair def.
    /// </summary>
    private static void OnHairOptionSelected(AvatarGame game, AvatarGameView gameView,
            AvatarGameSubView avatarView, string hairDefId)
    {
        var oldfaceDefId = game.GetAvatarByIndex(avatarView.CurAvatarIndex).hairDefId;
        if (oldfaceDefId != hairDefId)
        {
            var viewEventData = EventDataPool.instance.GetViewEventAvatarHairChangeData(avatarView.CurAvatarIndex, hairDefId);
            gameView.ViewEventAvatarHairChange?.Invoke(viewEventData);
        }
    }

    /// <summary>
    /// Same request-only pattern, for the hair color.
    /// </summary>
    private static void OnHairColorOptionSelected(AvatarGame game, AvatarGameView gameView,
            AvatarGameSubView avatarView, string hairColorDefId)
    {
        var oldfaceDefId = game.GetAvatarByIndex(avatarView.CurAvatarIndex).hairColorDefId;
        if (oldfaceDefId != hairColorDefId)
        {
            var viewEventData = EventDataPool.instance.GetViewEventAvatarHairColorChangeData(avatarView.CurAvatarIndex, hairColorDefId);
            gameView.ViewEventAvatarHairColorChange?.Invoke(viewEventData);
        }
    }
}
}
