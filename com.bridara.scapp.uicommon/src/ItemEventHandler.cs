/*
 * Event signature whose handlers get the sender and an ItemEventArgs.
 */
namespace com.bridara.scapp.uicommon
{
    public delegate void ItemEventHandler(object sender, ItemEventArgs e);
}
