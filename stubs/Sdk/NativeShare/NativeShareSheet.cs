// Stand-in for the device's native share sheet (the Android/iOS share plugin): keeps what was shared for a test to read; opens nothing.
using System.Collections.Generic;

public static class NativeShareSheet
{
    public class SharedItem
    {
        public string text;
        public string imagePath;
    }

    static readonly List<SharedItem> shared = new List<SharedItem>();

    public static IReadOnlyList<SharedItem> Shared => shared;

    public static void Share(string text, string imagePath)
    {
        shared.Add(new SharedItem { text = text, imagePath = imagePath });
    }

    public static void Clear()
    {
        shared.Clear();
    }
}
