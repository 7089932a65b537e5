namespace Library
{
    /// <summary>
    /// The program's list of states, handed to the contact picker.
    /// </summary>
    public class StateList
    {
    }
}
