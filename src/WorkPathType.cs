namespace Library
{
    /// <summary>
    /// The kinds of work folder under the user's application data folder; the name of each is the
    /// name of its folder.
    /// </summary>
    public enum WorkPathType
    {
        FIRST,
        Data
    }
}
