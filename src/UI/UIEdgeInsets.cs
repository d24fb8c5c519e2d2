namespace Miraren.UI
{
    /// <summary>
    /// Screen space kept clear at each edge, in pixels.
    /// </summary>
    public struct UIEdgeInsets
    {
        public float top;
        public float left;
        public float bottom;
        public float right;

        public UIEdgeInsets(float top, float left, float bottom, float right)
        {
            this.top = top;
            this.left = left;
            this.bottom = bottom;
            this.right = right;
        }
    }
}
