namespace com.bridara.scapp
{
    /// <summary>What the button of a content list item does: open, update or download the content.</summary>
    public enum ContentActionType
    {
        Open,
        Update,
        Download,
        Downloading
    }

    public delegate void ContentItemClickHandler(object sender, ContentItemClickEventArgs e);
    public delegate void ContentItemClickHandler_delete(object sender, ContentItemClickEventArgs_delete e);
}
