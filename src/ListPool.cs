using System.Collections.Generic;

/// <summary>
/// Reusable lists: Get hands out an empty list, Release clears it and keeps it for the next Get.
/// </summary>
public static class ListPool<T>
{
    private static readonly Stack<List<T>> pool = new Stack<List<T>>();

    public static List<T> Get()
    {
        return pool.Count > 0 ? pool.Pop() : new List<T>();
    }

    public static void Release(List<T> list)
    {
        list.Clear();
        pool.Push(list);
    }
}
