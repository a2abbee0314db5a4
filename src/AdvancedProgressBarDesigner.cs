/*
 * Declares an empty designer that keeps ControlDesigner's default design-time behaviour.
 */
using System.Windows.Forms.Design;

namespace AdvancedProgressBarControl
{
    public class AdvancedProgressBarDesigner : ControlDesigner
    {
    }
}
