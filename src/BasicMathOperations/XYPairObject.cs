namespace BasicMathOperations
{
    /// <summary>
    /// One point of a curve, such as a baseline point.
    /// </summary>
    public class XYPairObject
    {
        public XYPairObject(double XValue, double YValue)
        {
            this.XValue = XValue;
            this.YValue = YValue;
        }

        public double XValue { get; set; }
        public double YValue { get; set; }
    }
}
