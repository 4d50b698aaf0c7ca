namespace Core.Helpers
{
    /// <summary>
    /// An entry of Constants/one_dialog: the dialog's name and the localization keys of its title,
    /// message and button.
    /// </summary>
    public class one_dialog
    {
        public string name;
        public string title;
        public string message;
        public string ok;
    }
}
