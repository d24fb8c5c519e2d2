/*
 * Shared view helpers for the garden UI. They cover creating or reusing UI objects from prefabs or
 * pools and attaching them to a parent with optional world-object following, and removing them
 * back to their pool or destroying them. They also open confirm and cost-confirm dialogs through
 * the meta overlay sub-view, map rarity to colors, show localized unlock messages, and add or
 * remove TextMesh Pro fallback sprite assets.
 */
using I2.Loc;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.Util;
using Miraren.View;
using Miraren.UI;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    public static class ViewUIUtil
    {
        /// <summary>
        /// Input for OpenConfirmDialog. Empty or null strings leave the matching dialog text as the
        /// prefab set it, and the two callbacks go straight to the dialog.
        /// </summary>
        public struct DialogConfirmData
        {
            public string        title;
            public string        content;
            public string        footnote;
            public System.Action acceptCallback;
            public System.Action rejectCallback;
        }

        public static bool IsHaveOverlayOpen()
        {
            // If MetaManager.instance is null, the null-conditional gives a null count, and null
            // != 0 is true. So the method reports an overlay as open when there is no manager.
            return MetaManager.instance?.view.GetSubView<OverlaySubView>().GetOpenedOverlayCount() != 0;
        }

        public static GameObject InstantiateUI(Transform parent, GameObject instance, SkyAssetPrefab prefab, Transform followTransform = null, Camera followCamera = null)
        {
            // An existing instance is returned unchanged: it isn't re-parented and its follow
            // target isn't updated.
            if(instance != null) return instance;

            if(prefab == null) return null;

            var uiPrefab = prefab.Instantiate();
            if(uiPrefab == null) return null;

            // AttachUI runs only on a newly created object, so the parent and follow settings
            // apply only once.
            AttachUI(parent, uiPrefab?.transform, followTransform, followCamera);

            return uiPrefab;
        }

        public static GameObject InstantiateUI(Transform parent, GameObject instance, UIObjectPool objectPool, Transform followTransform = null, Camera followCamera = null)
        {
            if(instance != null) return instance;

            if(objectPool == null) return null;

            // The object comes from the pool instead of being instantiated, so RemoveUI can later
            // return it through its pool component.
            var uiObject = objectPool.Get();
            if(uiObject == null) return null;

            AttachUI(parent, uiObject?.transform, followTransform, followCamera);

            return uiObject;
        }

        public static T InstantiateUI<T>(Transform parent, T instance, SkyAssetPrefab prefab, Transform followTransform = null, Camera followCamera = null) where T : MonoBehaviour
        {
            GameObject uiObject = null;
            // Passing instance.gameObject makes the non-generic overload return it at once, so the
            // result is the existing object's T component. A new object is created only when
            // instance is null.
            if(instance == null) uiObject = InstantiateUI(parent, null, prefab, followTransform, followCamera);
            else                 uiObject = InstantiateUI(parent, instance.gameObject, prefab, followTransform, followCamera);

            // If the created object lacks a T component, GetComponent gives null even though the
            // object itself was created and attached.
            if(uiObject == null) return default(T);
            else                 return uiObject.GetComponent<T>();
        }

        public static T InstantiateUI<T>(Transform parent, T instance, UIObjectPool objectPool, Transform followTransform = null, Camera followCamera = null) where T : MonoBehaviour
        {
            GameObject uiObject = null;
            if(instance == null) uiObject = InstantiateUI(parent, null, objectPool, followTransform, followCamera);
            else                 uiObject = InstantiateUI(parent, instance.gameObject, objectPool, followTransform);

            if(uiObject == null) return default(T);
            else                 return uiObject.GetComponent<T>();
        }

        public static void RemoveUI(GameObject ui)
        {
            if(ui != null)
            {
                // Objects from a pool carry a GameObjectPoolChild and are released back to the
                // pool. Any other object is destroyed.
                var pooledUI = ui.GetComponent<GameObjectPoolChild>();
                if(pooledUI != null) pooledUI.Release();
                else                 Object.Destroy(ui);
            }
        }

        public static UIOverlayDialog OpenConfirmDialog(BaseGame game, BaseGameView gameView, SkyAssetPrefab dialogPrefab, DialogConfirmData uiData)
        {
            var overlaySubView = MetaManager.instance.view.GetSubView<OverlaySubView>();

            var dialog = overlaySubView.Create<UIOverlayDialog>(dialogPrefab);
            // The callbacks are set before any text, and the dialog is opened only after all of
            // its fields are filled.
            dialog.Initialize(uiData.acceptCallback, uiData.rejectCallback);

            if(!string.IsNullOrEmpty(uiData.title))
                dialog.titleText?.SetText(uiData.title, true);

            if(!string.IsNullOrEmpty(uiData.content))
                dialog.contentText?.SetText(uiData.content, true);

            if(!string.IsNullOrEmpty(uiData.footnote))
                dialog.footnoteText?.SetText(uiData.footnote, true);

            overlaySubView.Open(dialog);

            return dialog;
        }

        /// <summary>
        /// Input for OpenCostConfirmDialog. A null altCost hides the alternative cost button, and
        /// empty text fields keep the prefab's text.
        /// </summary>
        public struct CostConfirmData
        {
            public string        title;
            public string        desc;
            public LootChest     cost;
            public string        costText;
            public LootChest     altCost;
            public string        altCostText;
            public System.Action costAcceptCallback;
            public System.Action altCostAcceptCallback;
            public System.Action rejectCallback;
            public bool          isRejectOnClose;
            public bool          isStayOpenOnAcceptOrReject;
        }

        public static CostConfirmDialog OpenCostConfirmDialog(BaseGame game, BaseGameView gameView, SkyAssetPrefab dialogPrefab, CostConfirmData uiData)
        {
            var overlaySubView = MetaManager.instance.view.GetSubView<OverlaySubView>();

            var dialog = overlaySubView.Create<CostConfirmDialog>(dialogPrefab);
            // The dialog receives the alternative-cost callback even when no alternative cost is
            // shown.
            dialog.Initialize(uiData.costAcceptCallback, uiData.rejectCallback, uiData.altCostAcceptCallback);

            dialog.isRejectOnClose                = uiData.isRejectOnClose;
            dialog.isStayOpenOnAcceptOrReject     = uiData.isStayOpenOnAcceptOrReject;

            if(dialog.costButton != null)
            {
                dialog.costButton.Initialize(game, gameView, uiData.cost);
                // Custom button text is applied after the button is initialized with the cost, so
                // it replaces whatever that initialization set.
                if(!string.IsNullOrEmpty(uiData.costText))
                    dialog.costButton.GetButtonText()?.SetText(uiData.costText, true);
            }

            if(uiData.altCost != null)
            {
                // The alternative button is switched on or off on every open because dialogs from
                // the same prefab may have used a different state.
                dialog.altCostButton?.gameObject.SetActive(true);
                dialog.altCostButton?.Initialize(game, gameView, uiData.altCost);
                if(!string.IsNullOrEmpty(uiData.altCostText))
                    dialog.altCostButton.GetButtonText()?.SetText(uiData.altCostText, true);
            }
            else
            {
                dialog.altCostButton?.gameObject.SetActive(false);
            }

            if(!string.IsNullOrEmpty(uiData.title))
                dialog.titleText?.SetText(uiData.title, true);
            
            if(!string.IsNullOrEmpty(uiData.desc))
                dialog.contentText?.SetText(uiData.desc, true);

            overlaySubView.Open(dialog);

            return dialog;
        }


        public static void AttachUI(Transform parent, Transform uiTransform, Transform followTransform = null, Camera followCamera = null)
        {
            if(uiTransform != null)
            {
                // With worldPositionStays set to false, the object keeps its local position,
                // rotation and scale under the new parent.
                uiTransform.SetParent(parent, false);

                var follow = uiTransform.GetComponent<FollowObject>();
                if(followTransform != null)
                {
                    // A FollowObject component keeps tracking the target through the given camera.
                    // Without one, the UI is placed once at the target's current position and
                    // doesn't move with it.
                    if(follow != null) follow.SetTarget(followTransform, followCamera);
                    else               uiTransform.transform.position = followTransform.position;
                }
            }
        }

        public static void GetRarityColor(int rarityIndex, out Color majorColor, out Color minorColor)
        {
            majorColor = Color.white;
            minorColor = Color.white;

            // Every branch sets both outputs, so the white defaults are never returned. Indices
            // below 0 share rarity 0's colors, and 3 and above share one top color pair.
            if(rarityIndex <= 0)
            {
                majorColor = new Color(0.714f, 0.678f, 0.706f); // #b6adb4
                minorColor = new Color(0.965f, 0.910f, 0.953f); // #f6e8f3
            }
            else if(rarityIndex == 1)
            {
                majorColor = new Color(0.537f, 0.765f, 0.565f); // #89c390
                minorColor = new Color(0.769f, 0.969f, 0.800f); // #c4f8cc
            }
            else if(rarityIndex == 2)
            {
                majorColor = new Color(0.494f, 0.702f, 0.808f); // #7eb3ce
                minorColor = new Color(0.769f, 0.898f, 0.969f); // #c4e5f8
            }
            else
            {
                majorColor = new Color(0.914f, 0.612f, 0.369f); // #e99c5e
                minorColor = new Color(0.984f, 0.933f, 0.859f); // #fbeedb
            }
        }

        public static Color RarityGraphicToTextColor(this Color color)
        {
            var hsbColor = new HSBColor(color);
            // Works in hue, saturation and brightness space. For example, a brightness of 0.8
            // becomes 0.64, and a saturation of 0.5 becomes 0.6.
            hsbColor.s *= 1.2f;
            hsbColor.b *= 0.8f;

            return hsbColor.ToColor();
        }

        public static void ShowChapterUnlockSystemText(BaseGame game, int unlockChapter)
        {
            var chapter = game.playerStatsManager.GetPlayerStat<int>(PlayerStat.CHAPTER, 0);

            var view = MetaManager.instance.view.GetSubView<SystemTextSubView>();
            // Chapters are stored zero-based and shown one-based. For example, unlockChapter 2
            // with stored chapter 0 displays 3 and 1.
            string text = (string)new StringParamLoc(ScriptLocalization.Garden.UnlocksAtGardenNum, new object[] { unlockChapter + 1, chapter + 1 });
            view.ShowSystemText(text);
        }

        public static void ShowChapterSubChapterUnlockSystemText(BaseGame game, int unlockMainChap, int unlockSubChap)
        {
            var mainYard = game.playerStatsManager.GetPlayerStat<int>(PlayerStat.CHAPTER, 0);
            var subYard  = game.playerStatsManager.GetPlayerStat<int>(PlayerStat.SUBCHAPTER, 0);

            var view = MetaManager.instance.view.GetSubView<SystemTextSubView>();
            // Both the unlock target and the current position are shifted by one for display, and
            // the two lines are joined with a newline.
            string textUnlock = (string)new StringParamLoc("Garden/UnlocksAtGardenSub", new object[] { unlockMainChap + 1, unlockSubChap + 1 });
            string textCurrent = (string)new StringParamLoc("Garden/CurrentGarden", new object[] { mainYard + 1, subYard + 1 });
            view.ShowSystemText(textUnlock + "\n" + textCurrent);
        }

        public static void ShowQuestProgressUnlockSystemText(int questIndex, int targetQuestIndex)
        {
            var view = MetaManager.instance.view.GetSubView<SystemTextSubView>();
            // Unlike the chapter messages, the quest indices are passed as given, with no
            // one-based shift.
            string text = (string)new StringParamLoc("Garden/UnlocksAtQuestProgress", new object[] { questIndex, targetQuestIndex });
            view.ShowSystemText(text);
        }

        public static void AddTextSpriteAsset(AssetData spriteAsset)
        {
            // The asset is loaded only if it isn't loaded already.
            var sprite = spriteAsset.GetLoadedAsset<TMPro.TMP_SpriteAsset>();
            if(sprite == null)
            {
                sprite = spriteAsset.Load<TMPro.TMP_SpriteAsset>();
            }

            if(sprite != null)
            {
                var fallbackSpriteAssets = TMPro.TMP_Settings.GetSpriteAsset().fallbackSpriteAssets;

                // Find sprite asset and remove any null sprite assets.
                bool isSpriteAssetAdded = false;
                // The loop walks backwards so RemoveAt doesn't shift entries that haven't been
                // visited yet. Matching uses the sprite asset's hashCode, not object identity.
                for(int i = fallbackSpriteAssets.Count - 1; i >= 0 ; --i)
                {
                    var fallbackSpriteAsset = fallbackSpriteAssets[i];
                    if(fallbackSpriteAsset == null) fallbackSpriteAssets.RemoveAt(i);
                    else if(fallbackSpriteAsset.hashCode == sprite.hashCode)
                    {
                        isSpriteAssetAdded = true;
                        // Stopping at the first match leaves any null entries at lower indices in
                        // the list.
                        break;
                    }
                }

                // Add sprite asset if not found.
                if(!isSpriteAssetAdded)
                {
                    // The asset is appended to the global TextMesh Pro fallback list, so every
                    // text that uses the default sprite asset can find its sprites.
                    TMPro.TMP_Settings.GetSpriteAsset().fallbackSpriteAssets.Add(sprite);
                }
            }
        }

        public static void RemoveTextSpriteAsset(AssetData spriteAsset)
        {
            var sprite = spriteAsset.GetLoadedAsset<TMPro.TMP_SpriteAsset>();
            if(sprite == null)
            {
                // The asset is obtained here, loading it if necessary, so that its hashCode can be
                // compared before the unload below.
                sprite = spriteAsset.Load<TMPro.TMP_SpriteAsset>();
            }

            if(sprite != null)
            {
                var fallbackSpriteAssets = TMPro.TMP_Settings.GetSpriteAsset().fallbackSpriteAssets;
                for(int i = fallbackSpriteAssets.Count - 1; i >= 0 ; --i)
                {
                    var fallbackSpriteAsset = fallbackSpriteAssets[i];
                    // Unlike the add path, the whole list is scanned, removing every copy of the
                    // asset along with all null entries.
                    if(fallbackSpriteAsset == null || fallbackSpriteAsset.hashCode == sprite.hashCode)
                        fallbackSpriteAssets.RemoveAt(i);
                }
                spriteAsset.Unload<TMPro.TMP_SpriteAsset>();
            }
        }
    }
}
