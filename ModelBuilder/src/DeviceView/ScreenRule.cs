using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace ModelBuilder.DeviceView
{
    /// <summary>
    /// "When Variable Condition Value, do Action". ActionDetails holds the BeepAction or
    /// HideScreenElementAction that goes with Action.
    /// </summary>
    [Serializable]
    [XmlInclude(typeof(ScreenRule.BeepAction))]
    [XmlInclude(typeof(ScreenRule.HideScreenElementAction))]
    public class ScreenRule : ScreenElement
    {
        public enum ScreenRuleConditionType
        {
            GreaterThan,
            LessThan,
            DoesNotEqual,
            Equals
        }

        public enum ScreenRuleActionType
        {
            Beep,
            HideScreenElement
        }

        [Serializable]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public class BeepAction
        {
            public int NumberOfBeeps { get; set; }
            public int BeepDuration { get; set; }

            public BeepAction()
            {
                NumberOfBeeps = 1;
                BeepDuration = 500;
            }
        }

        [Serializable]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public class HideScreenElementAction
        {
            /// <summary>
            /// Name of the screen element to hide; null hides nothing.
            /// </summary>
            public string ElementToHide { get; set; }
        }

        private ScreenRuleActionType action = ScreenRuleActionType.Beep;

        public ProgramVariableLabel.ProgramVariableType Variable { get; set; }
        public ScreenRuleConditionType Condition { get; set; }
        /// <summary>
        /// Written into the generated condition as it is typed.
        /// </summary>
        public string Value { get; set; }

        /// <summary>
        /// Choosing another action replaces ActionDetails with that action's details.
        /// </summary>
        public ScreenRuleActionType Action
        {
            get { return action; }
            set
            {
                if (value != action)
                {
                    if (value == ScreenRuleActionType.Beep)
                        ActionDetails = new BeepAction();
                    else
                        ActionDetails = new HideScreenElementAction();
                }
                action = value;
            }
        }

        // Mono's PropertyGrid takes the converter of the declared type (object), not the value's.
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public object ActionDetails { get; set; }

        public ScreenRule()
        {
            Value = "0";
            ActionDetails = new BeepAction();
        }
    }
}
