namespace NorleriaDefines
{
    /// <summary>
    /// An object that can make an empty object of its own concrete type.
    /// </summary>
    public interface ICreateAble
    {
        object CreateNewObject();
    }
}
