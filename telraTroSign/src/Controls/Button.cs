/*
 * A subclass of the Windows Forms button that adds no members.
 */
namespace telraTro.Controls
{
    public class Button : System.Windows.Forms.Button
    {
    }
}
