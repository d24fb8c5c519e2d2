/*
 * Fills a staff info panel for one staff template with level, XP and heart progress, plus progress
 * toward the next story dialog. Levels are grouped into tiers of unitLevelHeartTierCount hearts.
 * The tier picks a color from unitLevelHeartColors, and the position inside the tier drives the
 * heart pool, the sliders and the heart background. UI references are checked for null before use,
 * so one method serves panels that lack some widgets. A missing staff hides the panel and stops.
 */
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Template;
using UnityEngine;
using UnityEngine.UI;
using Miraren.UI;

namespace Miraren.TravellersCafe.View
{
    public static class StaffUnitInfoXpController
    {

        public static void OnInitialize(CoreGame game, StaffUnitInfoXp infoXp, string unitTemplateId)
        {
            Staff staff = game.staffManager.Get(unitTemplateId);

            if (staff == null)
            {
                if (infoXp.panel != null)
                {
                    infoXp.panel.SetActive(false);
                }
                return;
            }
            else
            {
                if (infoXp.panel != null)
                {
                    infoXp.panel.SetActive(true);
                }
            }

            infoXp.levelText?.SetValue(staff.lvl, true);

            CoreGameSettings cgSettings = CoreGameSettings.GetSettings();

            int maxHeartTier = cgSettings.unitLevelHeartTierCount;

            bool isMaxed = staff.lvl >= cgSettings.GetMaxStaffLvl();
            int curLvlInTier = staff.lvl - 1;
            // Example with 4 hearts per tier: level 7 gives (7 − 1) % 4 = 2 filled hearts. At the
            // maximum level all 4 count as filled.
            int filledHeart = isMaxed ? maxHeartTier : (staff.lvl - 1) % maxHeartTier;
            // Example: level 7 gives tier 6 / 4 + 1 = 2. The lower bound of 1 keeps curTier − 1
            // valid for the slider background below. The upper bound reuses the last color once
            // levels pass the table.
            int curTier = Mathf.Clamp(curLvlInTier / (maxHeartTier) + 1, 1, cgSettings.unitLevelHeartColors.Length - 1);
            Color curHeartColor = cgSettings.unitLevelHeartColors[curTier];

            if (infoXp.xpValuesSlider != null)
            {
                if (!isMaxed)
                {
                    infoXp.xpValuesSlider.gameObject.SetActive(true);
                    // The slider runs from 0 to one less than the tier size, matching the 0-based
                    // filledHeart.
                    infoXp.xpValuesSlider.maxValue = maxHeartTier - 1;
                    infoXp.xpValuesSlider.value = filledHeart;
                }
                else
                {
                    infoXp.xpValuesSlider.gameObject.SetActive(false);
                }
            }

            // The XP requirement is also the divisor for the partial heart and for the hearts
            // slider fill.
            int xpToNextLvl = cgSettings.GetUnitXpToNextLevel(staff.lvl);


            if (!isMaxed)
            {
                if (infoXp.xpValuesPanel != null)
                {
                    infoXp.xpValuesPanel.SetActive(true);
                }
                if (infoXp.maxPanel != null)
                {
                    infoXp.maxPanel.SetActive(false);
                }
                infoXp.xpValues?.SetMultiValue(0, staff.xp);
                infoXp.xpValues?.SetMultiValue(1, xpToNextLvl);
            }
            else
            {
                if (infoXp.xpValuesPanel != null)
                {
                    infoXp.xpValuesPanel.SetActive(false);
                }
                if (infoXp.maxPanel != null)
                {
                    infoXp.maxPanel.SetActive(true);
                }
            }

            if (infoXp.heartPool != null)
            {
                // The pool is released first so that each call builds exactly maxHeartTier hearts.
                infoXp.heartPool.ReleaseAll();

                for (int i = 0; i < maxHeartTier; i++)
                {
                    UIFillBarMulti heart = infoXp.heartPool.Get<UIFillBarMulti>();
                    if (heart.fillBarData[0].imageFill != null)
                    {
                        heart.fillBarData[0].imageFill.color = curHeartColor;
                    }

                    heart.UpdateMaxValue(0, 1, true);

                    // Hearts before index filledHeart − 1 are full, later ones are empty, and that
                    // index shows XP progress. Example: filledHeart 2 gives heart 0 full, heart 1
                    // partial, and hearts 2 and 3 empty. With filledHeart 0, no heart is partial.
                    if (i < filledHeart - 1)
                    {
                        heart.UpdateValue(0, 1, true);
                    }
                    else if (i > filledHeart - 1)
                    {
                        heart.UpdateValue(0, 0, true);
                    }
                    else
                    {
                        float xpNow = (float) staff.xp / (float)xpToNextLvl;

                        if (xpNow > 0 && xpNow < 1)
                        {
                            // Partial progress is kept between 0.1 and 0.9 so a started heart
                            // never looks empty or full. Exact values of 0 and 1 pass through
                            // unchanged.
                            xpNow = Mathf.Clamp(xpNow, 0.1f, 0.9f);
                        }

                        heart.UpdateValue(0, xpNow, true);
                    }
                }
            }


            // slider 0 to 1 for "hearts"

            float smoothClamp = 0.1f; // values beyond 0 and 1 to make slider smoother

            // Each heart takes an equal share of the 0 to 1 slider. Example: 4 hearts give 0.25
            // each.
            float smoothIncrement = 1f / maxHeartTier;

            if (infoXp.heartsSlider != null)
            {
                float heartSliderVal = ((float)filledHeart / maxHeartTier); // 3 / 4 = 0.75

                float max = heartSliderVal + smoothIncrement; // 1.0
                float min = heartSliderVal + smoothIncrement * smoothClamp; // 0.75 + (0.25 * 0.1 = 0.025) = 0.775

                max += -smoothIncrement * smoothClamp; // 1 - (0.025) = 0.975

                float xpFill = Mathf.Clamp01((float)staff.xp / (float)xpToNextLvl);

                // Lerping inside the band keeps the fill off both edges of the heart's segment.
                // Example: with 4 hearts and filledHeart 1, the band is 0.275 to 0.475, so half XP
                // gives 0.375.
                heartSliderVal = Mathf.Lerp(min, max, xpFill);

                infoXp.heartsSlider.maxValue = 1f;
                infoXp.heartsSlider.value = heartSliderVal;

                // we set color to last tier always because the heart slider is a background fill

                Color heartSliderBackgroundColor = cgSettings.unitLevelHeartColors[curTier - 1];

                // curTier is at least 1, so curTier − 1 is always a valid color index.
                infoXp.heartsSlider.GetComponent<Image>().color = heartSliderBackgroundColor;
                infoXp.heartsSlider.fillRect.GetComponent<Image>().color = curHeartColor;
            }


            // update STORY DIALOG

            int nextDialogLvl = DialogData.GetNextDialogLine(unitTemplateId, staff.lvl);

            // A next dialog level of 1 or below hides both story widgets.
            if (nextDialogLvl <= 1)
            {
                if (infoXp.storyPanel != null)
                {
                    infoXp.storyPanel.SetActive(false);
                }

                if (infoXp.storySlider != null)
                {
                    infoXp.storySlider.gameObject.SetActive(false);
                }
            }
            else
            {
                if (infoXp.storyPanel != null)
                {
                    infoXp.storyPanel.SetActive(true);

                    // Maps the dialog level to a 1-based heart number within its tier. Example
                    // with 4 hearts: level 7 gives (5 % 4) + 1 = 2.
                    int LvlText = ((nextDialogLvl - 2) % maxHeartTier) + 1;

                    infoXp.storyLevelText.SetValue(LvlText, true);
                }

                if (infoXp.storySlider != null)
                {
                    infoXp.storySlider.gameObject.SetActive(true);

                    // This is the same offset without the + 1, so the slider uses 0-based hearts.
                    // Level 7 gives 1.
                    int filledStoryHeart = (((nextDialogLvl - 2) % maxHeartTier));
                    infoXp.storySlider.maxValue = maxHeartTier - 1;
                    infoXp.storySlider.value = filledStoryHeart;
                }

                if (infoXp.storyHeartIcon != null)
                {
                    // This uses curTier's formula with nextDialogLvl − 1 as the level. Example
                    // with 4 hearts: level 7 gives floor(5 / 4) + 1 = 2, clamped to the color
                    // table.
                    int heartTier = Mathf.Clamp(Mathf.FloorToInt((float)(nextDialogLvl - 1 - 1) / maxHeartTier) + 1, 1, cgSettings.unitLevelHeartColors.Length - 1);

                    Color curStoryHeartColor = cgSettings.unitLevelHeartColors[heartTier];

                    UIExtensions.SetColor(infoXp.storyHeartIcon, curStoryHeartColor);
                }
            }
        }
    }
}
