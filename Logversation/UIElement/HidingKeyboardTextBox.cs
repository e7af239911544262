/*
 * A text box that swaps the default TextBox automation peer for a generic
 * FrameworkElementAutomationPeer of itself.
 */
using System.Windows.Automation.Peers;
using System.Windows.Controls;

namespace Logversation.UIElement
{
    public class HidingKeyboardTextBox : TextBox
    {
        protected override AutomationPeer OnCreateAutomationPeer()
        {
            return new FrameworkElementAutomationPeer(this);
        }
    }
}
