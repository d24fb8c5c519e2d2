/*
 * Builds and refreshes an avatar's layered sprite from its Avatar data: face, skin colour, hair,
 * and one gear or outfit prefab per gear part. The configuration switch IsGear_Outfit chooses
 * between two modes. In outfit mode the parts show outfit prefabs, and an outfit may hide the face
 * or the hair. In gear mode the parts show gear prefabs, and gear can only hide the hair.
 * Initialize builds everything. UpdateGear and UpdateOutfit rebuild a single slot and then decide
 * again on hair, and for outfits also on face, because changing one slot can switch those removals
 * on or off.
 */
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.Util.Config;

namespace Miraren.AdorableGarden.View {

    public static class AvatarSpriteExt {

        #region Initialize / Unload

        /// <summary>
        /// The removal checks read the Avatar's slot data, not the anchors, so face and hair can be
        /// decided before the slot prefabs are rebuilt below.
        /// </summary>
        public static void Initialize(BaseGame game, BaseGameView gameView, AvatarSprite avatarSprite, Avatar avatar) {
            AvatarSettingsTemplate avatarSettingsTemplate = AvatarSettingsTemplate.GetTemplate();

            bool isRemoveFace = IsRemoveFace(game, avatarSprite, avatar);
            InitializeFace(avatarSprite, avatar, isRemoveFace);

            AvatarDef skinColorDef = avatarSettingsTemplate.GetDefById(avatar.skinColorDefId);
            avatarSprite.skinColor?.Initialize(skinColorDef);

            bool isRemoveHair = IsRemoveHair(game, avatarSprite, avatar);
            InitializeHair(avatarSprite, avatar, isRemoveHair);

            // The mode is read once, and every gear part is rebuilt through the matching
            // single-slot path. Passing each part's own slot means every part is refreshed even
            // when several parts share a slot.
            if (ConfigUtilExt.IsGear_Outfit()) {
                foreach (AvatarSprite.GearPart gearPart in avatarSprite.gearParts) {
                    UpdateOutfitOnly(game, gameView, avatarSprite, gearPart.slot);
                }
            } else {
                foreach (AvatarSprite.GearPart gearPart in avatarSprite.gearParts) {
                    UpdateGearOnly(game, gameView, avatarSprite, gearPart.slot);
                }
            }
        }

        #endregion

        #region Update

        /// <summary>
        /// Only hair is rechecked here. Face removal comes only from outfits, and IsRemoveFace
        /// returns false when outfit mode is off.
        /// </summary>
        public static void UpdateGear(BaseGame game, BaseGameView gameView, AvatarSprite avatarSprite, GearSlot gearSlot) {
            Avatar avatar = avatarSprite.Avatar;

            UpdateGearOnly(game, gameView, avatarSprite, gearSlot);

            // May need to update the hair because hair may be removed if gear isRemoveHair is true
            bool isRemoveHair = IsRemoveHair(game, avatarSprite, avatar);
            InitializeHair(avatarSprite, avatar, isRemoveHair);
        }

        /// <summary>
        /// Both face and hair are rechecked because an outfit can carry either flag. Swapping a
        /// hiding outfit for a plain one brings the removed part back.
        /// </summary>
        public static void UpdateOutfit(BaseGame game, BaseGameView gameView, AvatarSprite avatarSprite, GearSlot gearSlot) {
            Avatar avatar = avatarSprite.Avatar;

            UpdateOutfitOnly(game, gameView, avatarSprite, gearSlot);

            // May need to update face and hair because face and/or hair may be removed if outfit isRemoveFace / isRemoveHair is true
            bool isRemoveFace = IsRemoveFace(game, avatarSprite, avatar);
            InitializeFace(avatarSprite, avatar, isRemoveFace);

            bool isRemoveHair = IsRemoveHair(game, avatarSprite, avatar);
            InitializeHair(avatarSprite, avatar, isRemoveHair);
        }

        #endregion

        #region Private / Implementation

        /// <summary>
        /// Rebuilds every gear part whose slot matches gearSlot. An empty slot falls back to the
        /// slot's default gear prefab. An equipped item uses its template's viewPrefab. A null
        /// prefab clears the anchor.
        /// </summary>
        private static void UpdateGearOnly(BaseGame game, BaseGameView gameView, AvatarSprite avatarSprite, GearSlot gearSlot) {
            Avatar avatar = avatarSprite.Avatar;

            foreach (AvatarSprite.GearPart gearPart in avatarSprite.gearParts) {
                if (gearPart.slot == gearSlot) {
                    SkyAssetPrefab gearPrefab = null;

                    Gear gearInSlot = avatar.GetGearBySlot(game, gearPart.slot);
                    if (gearInSlot == null) {
                        gearPrefab = GearTemplateExt.GetDefaultGear(gearPart.slot);
                    } else {
                        GearTemplate gearTemplate = GearTemplate.GetById(gearInSlot.templateId);
                        gearPrefab = gearTemplate.viewPrefab;
                    }

                    if (gearPrefab != null) {
                        gearPart.anchor.SetPrefab(gearPrefab);
                        // The new child is tinted with the avatar's skin colour only if it carries
                        // an AvatarPartColorView. Parts without one keep the prefab's colours.
                        AnchorChild anchorChild = gearPart.anchor.AddChild();
                        if (anchorChild != null) {
                            AvatarPartColorView partColorView = anchorChild.GetComponent<AvatarPartColorView>();
                            if (partColorView != null) {
                                AvatarDef skinColorDef = AvatarSettingsTemplate.GetTemplate().GetDefById(avatar.skinColorDefId);
                                partColorView.Initialize(skinColorDef);
                            }
                        }

                        // The spawned hierarchy is moved onto the anchor's layer so the part is
                        // drawn on the same layer as the anchor.
                        gearPart.anchor.Child.gameObject.SetLayerInHierarchy(gearPart.anchor.gameObject.layer);
                    } else {
                        gearPart.anchor.RemoveChild();
                    }
                }
            }
        }

        /// <summary>
        /// Loads the hair def and then tints the loaded instance with the hair colour def. The
        /// colour step is skipped if no instance was produced. When hair is to be removed, the hair
        /// part is unloaded.
        /// </summary>
        private static void InitializeHair(AvatarSprite avatarSprite, Avatar avatar, bool isRemoveHair) {
            if (!isRemoveHair) {
                AvatarSettingsTemplate avatarSettingsTemplate = AvatarSettingsTemplate.GetTemplate();
                AvatarDef hairDef = avatarSettingsTemplate.GetDefById(avatar.hairDefId);
                avatarSprite.hair.Initialize(hairDef);

                if (avatarSprite.hair.Instance != null) {
                    AvatarPartColorView partColorView = avatarSprite.hair.Instance.GetComponent<AvatarPartColorView>();
                    AvatarDef hairColorDef = avatarSettingsTemplate.GetDefById(avatar.hairColorDefId);
                    partColorView?.Initialize(hairColorDef);
                }
            } else {
                avatarSprite.hair?.Unload();
            }
        }

        /// <summary>
        /// Returns true at the first gear part whose outfit has isRemoveFace set. A missing outfit
        /// template counts as false, and gear mode always gives false.
        /// </summary>
        private static bool IsRemoveFace(BaseGame game, AvatarSprite avatarSprite, Avatar avatar) {
            if (ConfigUtilExt.IsGear_Outfit()) {
                foreach (AvatarSprite.GearPart gearPart in avatarSprite.gearParts) {
                    OutfitTemplate outfitTemplate = OutfitTemplate.GetById(avatar.GetOutfitBySlot(gearPart.slot));
                    if (outfitTemplate?.isRemoveFace == true) {
                        return true;
                    }
                }
            }

            return false;
        }

        private static void InitializeFace(AvatarSprite avatarSprite, Avatar avatar, bool isRemoveFace) {
            if (!isRemoveFace) {
                AvatarSettingsTemplate avatarSettingsTemplate = AvatarSettingsTemplate.GetTemplate();
                AvatarDef faceDef = avatarSettingsTemplate.GetDefById(avatar.faceDefId);
                avatarSprite.face?.Initialize(faceDef);
            } else {
                avatarSprite.face?.Unload();
            }
        }

        /// <summary>
        /// Returns true as soon as any gear part's outfit, or equipped gear in gear mode, has
        /// isRemoveHair set. Empty gear slots are skipped. For example, a hat with the flag in one
        /// slot hides the hair even if every other slot is clear.
        /// </summary>
        private static bool IsRemoveHair(BaseGame game, AvatarSprite avatarSprite, Avatar avatar) {
            bool gearOutfit = ConfigUtilExt.IsGear_Outfit();

            foreach (AvatarSprite.GearPart gearPart in avatarSprite.gearParts) {
                if (gearOutfit) {
                    OutfitTemplate outfitTemplate = OutfitTemplate.GetById(avatar.GetOutfitBySlot(gearPart.slot));
                    if (outfitTemplate?.isRemoveHair == true) {
                        return true;
                    }
                } else {
                    Gear gear = avatar.GetGearBySlot(game, gearPart.slot);
                    if (gear != null) {
                        GearTemplate gearTemplate = GearTemplate.GetById(gear.templateId);
                        if (gearTemplate.isRemoveHair) {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// The same as UpdateGearOnly but for outfits. The outfit id comes from the Avatar's slot,
        /// and when that id has no template, the slot's default outfit prefab is used.
        /// </summary>
        private static void UpdateOutfitOnly(BaseGame game, BaseGameView gameView, AvatarSprite avatarSprite, GearSlot gearSlot) {
            Avatar avatar = avatarSprite.Avatar;

            foreach (AvatarSprite.GearPart gearPart in avatarSprite.gearParts) {
                if (gearPart.slot == gearSlot) {
                    SkyAssetPrefab outfitPrefab = null;

                    OutfitTemplate outfitTemplate = OutfitTemplate.GetById(avatar.GetOutfitBySlot(gearPart.slot));
                    if (outfitTemplate == null) {
                        outfitPrefab = OutfitTemplateExt.GetDefaultOutfit(gearPart.slot);
                    } else {
                        outfitPrefab = outfitTemplate.viewPrefab;
                    }

                    if (outfitPrefab != null) {
                        gearPart.anchor.SetPrefab(outfitPrefab);
                        AnchorChild anchorChild = gearPart.anchor.AddChild();
                        if (anchorChild != null) {
                            AvatarPartColorView partColorView = anchorChild.GetComponent<AvatarPartColorView>();
                            if (partColorView != null) {
                                AvatarDef skinColorDef = AvatarSettingsTemplate.GetTemplate().GetDefById(avatar.skinColorDefId);
                                partColorView.Initialize(skinColorDef);
                            }
                        }

                        // The same layer rule as the gear path, so outfit parts are drawn on the
                        // anchor's layer.
                        gearPart.anchor.Child.gameObject.SetLayerInHierarchy(gearPart.anchor.gameObject.layer);
                    } else {
                        gearPart.anchor.RemoveChild();
                    }
                }
            }
        }

        #endregion

    }

}
