/*
 * Delegate type for link-click event handlers, receiving the sender and a
 * SharpLinkClickedEventArgs.
 */
namespace SharpCommonFramework
{
    using com.bridara.scapp.model;
    using mshtml;

    public delegate void SharpLinkClickedEventHandler(object sender, SharpLinkClickedEventArgs e);
}
