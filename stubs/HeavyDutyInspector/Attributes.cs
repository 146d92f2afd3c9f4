// Stand-in for Heavy-Duty Inspector's attributes (HeavyDutyInspector): not the real library. They only change how
// the Unity editor draws fields, so here they hold nothing.
using System;

namespace HeavyDutyInspector
{
    public class ButtonAttribute : Attribute
    {
        public ButtonAttribute(string buttonText, string buttonFunction)
        {
        }
    }

    public class ComponentSelectionAttribute : Attribute
    {
    }

    public class HideConditionalAttribute : Attribute
    {
        public HideConditionalAttribute(bool isHidden, string conditionVariableName, bool conditionValue)
        {
        }
    }

    public class ReorderableArrayAttribute : Attribute
    {
        public ReorderableArrayAttribute(bool useDefaultComponentDrawer = false)
        {
        }
    }

    public class ReorderableListAttribute : Attribute
    {
        public ReorderableListAttribute(bool doubleClickToEdit)
        {
        }
    }
}
