namespace SolneDor.UpdateServerAdministration
{
    /// <summary>
    /// Dialog for the name of a new group: the rename dialog, started empty.
    /// </summary>
    public class AddGroupDialog : RenameGroupDialog
    {
        /// <summary>
        /// name of the new group
        /// </summary>
        public string GroupName => NewName;

        public AddGroupDialog() : base(string.Empty)
        {
            Text = Properties.Resources.ResourceManager.GetString("STR_NEW_GROUP");
        }
    }
}
