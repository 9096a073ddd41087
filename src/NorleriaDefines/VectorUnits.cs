namespace NorleriaDefines
{
    /// <summary>
    /// Unit codes that share IVectorAxis.AxisUnit with DataVectorInterfaces.AxisTypes but are not
    /// among its values.
    /// </summary>
    public static class VectorUnits
    {
        public static class VectorUnitType
        {
            /// <summary>
            /// The Y unit of a raw interferogram, as read from the digitizer.
            /// </summary>
            public const int DigitizerUnits = 1000;
        }
    }
}
