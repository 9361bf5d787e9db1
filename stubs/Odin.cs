// Stand-in for the Odin inspector attributes: plain markers, as there is no editor to draw them.
using System;

namespace Sirenix.OdinInspector
{
    public enum ButtonSizes { Medium }

    public class TitleAttribute : Attribute
    {
        public TitleAttribute(string title) { }
    }

    public class ToggleGroupAttribute : Attribute
    {
        public ToggleGroupAttribute(string toggleMemberName, string groupTitle = null) { }
    }

    public class ShowInInspectorAttribute : Attribute { }

    public class ReadOnlyAttribute : Attribute { }

    public class ButtonGroupAttribute : Attribute
    {
        public ButtonGroupAttribute(string group) { }
    }

    public class ButtonAttribute : Attribute
    {
        public ButtonAttribute(ButtonSizes size) { }
    }
}
