/*
 * Pairs a form with its Enabled state from before it was disabled.
 */
using System.Windows.Forms;

namespace BRIRENEX.Common.AntiFreeze
{
    internal class FormState
    {
        internal Form Form { get; set; }

        internal bool Enabled { get; set; }
    }
}
