/*
 * Trigger action that, when fired, applies the configured FontFamily to the Label it is attached
 * to.
 */
using Xamarin.Forms;

namespace TalroNor.TriggerActions
{
    public class TabBarLabelTriggerAction : TriggerAction<VisualElement>
    {
        public string FontFamily { get; set; }

        public TabBarLabelTriggerAction()
        {
        }

        protected override void Invoke(VisualElement element)
        {
            // Direct cast: attaching this to a non-Label element throws InvalidCastException.
            Label itemLabel = (Label)element;
            itemLabel.FontFamily = FontFamily;
        }
    }
}
