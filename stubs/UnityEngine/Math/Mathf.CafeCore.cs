// Stands in for UnityEngine.Mathf: the Min/Max of several values.
namespace UnityEngine
{
    public static partial class Mathf
    {
        public static int Min(params int[] values)
        {
            int result = values.Length > 0 ? values[0] : 0;
            foreach (int value in values)
            {
                result = value < result ? value : result;
            }
            return result;
        }

        public static float Min(params float[] values)
        {
            float result = values.Length > 0 ? values[0] : 0f;
            foreach (float value in values)
            {
                result = value < result ? value : result;
            }
            return result;
        }

        public static int Max(params int[] values)
        {
            int result = values.Length > 0 ? values[0] : 0;
            foreach (int value in values)
            {
                result = value > result ? value : result;
            }
            return result;
        }

        public static float Max(params float[] values)
        {
            float result = values.Length > 0 ? values[0] : 0f;
            foreach (float value in values)
            {
                result = value > result ? value : result;
            }
            return result;
        }
    }
}
