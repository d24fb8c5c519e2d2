namespace Miraren.AdorableGarden.View
{
    public partial class HouseSubView
    {
        public partial class HouseData
        {
            /// <summary>
            /// The scaler at the top of the category's house views, which sets how big their decor
            /// shows; null when the category has none.
            /// </summary>
            public AspectRatioScaler aspectRatioScale;
        }
    }
}
