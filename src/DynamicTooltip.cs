using System;
using System.Collections.Generic;
using Miraren;

/// <summary>
/// A description whose keys (like "_X1") are filled with live values when shown: each key has a function that
/// gives its text for a context (the unit shown, its level and the level after an upgrade).
/// </summary>
public class DynamicTooltip
{
    public enum ValueMode
    {
        None,
        Percent,
        PERCENTAGE = Percent,
        Percentage = Percent,
        ConvertToPercent,
        IntToPercentPerThousand,
    }

    /// <summary>
    /// Which field of a buff a key shows, and how.
    /// </summary>
    public class TooltipData
    {
        public string key;
        public string fieldName;
        public ValueMode valueMode;
    }

    public class DynamicTooltipContext
    {
        public object unit;
        public int curLevel;
        public int nextLevel;
    }

    StringParamLoc description;
    List<KeyValuePair<string, Func<DynamicTooltipContext, ValueMode, string>>> keyToValue = new List<KeyValuePair<string, Func<DynamicTooltipContext, ValueMode, string>>>();
    List<ValueMode> keyModes = new List<ValueMode>();

    public static TooltipData CreateData(string key, string fieldName, ValueMode valueMode)
    {
        return new TooltipData { key = key, fieldName = fieldName, valueMode = valueMode };
    }

    public static DynamicTooltipContext CreateContext(object unit, int curLevel, int nextLevel)
    {
        return new DynamicTooltipContext { unit = unit, curLevel = curLevel, nextLevel = nextLevel };
    }

    public void SetDescription(StringParamLoc description)
    {
        this.description = description;
    }

    public void AddKeyValuePair(string key, ValueMode valueMode, Func<DynamicTooltipContext, ValueMode, string> getValue)
    {
        keyToValue.Add(new KeyValuePair<string, Func<DynamicTooltipContext, ValueMode, string>>(key, getValue));
        keyModes.Add(valueMode);
    }

    /// <summary>
    /// The description with every key replaced by its value for the context.
    /// </summary>
    public string ToDynamicString(DynamicTooltipContext context)
    {
        string text = description?.ToString() ?? "";
        for (int i = 0; i < keyToValue.Count; i++)
        {
            text = text.Replace(keyToValue[i].Key, keyToValue[i].Value(context, keyModes[i]));
        }
        return text;
    }
}
