namespace Miraren.Numeric
{
    public partial struct IdleNum
    {
        /// <summary>
        /// True when the quantity is exactly zero.
        /// </summary>
        public bool isZero => value == 0.0;
    }
}
