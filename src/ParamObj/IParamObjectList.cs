namespace ParamObj
{
    /// <summary>
    /// An object that holds named parameter blocks.
    /// </summary>
    public interface IParamObjectList
    {
        /// <summary>
        /// Returns the block of that name, or null when there is none.
        /// </summary>
        object GetParamObjectByName(string Name);
    }
}
