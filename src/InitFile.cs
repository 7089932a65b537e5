namespace Library
{
    /// <summary>
    /// The settings that a program hands down to its dialogs; each dialog's settings point to
    /// those of the program or dialog that opened it.
    /// </summary>
    public class InitFile
    {
        public InitFile Parent;
    }
}
