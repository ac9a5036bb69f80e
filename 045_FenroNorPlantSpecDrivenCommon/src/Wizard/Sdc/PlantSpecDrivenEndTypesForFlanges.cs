/*
 * A bindable item that pairs a string value with a description, a tooltip, Selected and Excepted
 * flags and an EndCondition. Every setter compares the new value with the stored one and only on a
 * change stores it and raises PropertyChanged with the property's name, so an object bound to it
 * is refreshed once per real change. Setting the same value again raises nothing.
 */
using FenroNor.PlantProjectConfig.Utilities;
using System.ComponentModel;

namespace FenroNor.PlantSpecDrivenCommon.Wizard.Sdc
{
    public class PlantSpecDrivenEndTypesForFlanges : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Unlike Description and ToolTip, which start as empty strings, Value starts as null until
        /// it is assigned.
        /// </summary>
        private string _value;

        public string Value
        {
            get { return _value; }
            set
            {

                if (_value != value)
                {
                    _value = value;
                    NotifyPlantSpecDrivenEndTypesForFlangesChanged("Value");
                }
            }
        }

        private string _description = "";

        public string Description
        {
            get { return _description; }
            set
            {
                if (_description!=value)
                {
                    _description = value;
                    NotifyPlantSpecDrivenEndTypesForFlangesChanged("Description");
                }
            }
        }

        private string _toolTip = "";

        public string ToolTip
        {
            get { return _toolTip; }
            set
            {
                if (_toolTip!=value)
                {
                    _toolTip = value;
                    NotifyPlantSpecDrivenEndTypesForFlangesChanged("ToolTip");
                }
            }
        }

        private bool _selected;

        public bool Selected
        {
            get { return _selected; }
            set
            {
                if (_selected != value)
                {
                    _selected = value;
                    NotifyPlantSpecDrivenEndTypesForFlangesChanged("Selected");
                 }
            }
        }

        private bool _excepted;

        public bool Excepted
        {
            get { return _excepted; }
            set
            {
                if (_excepted != value)
                {
                    _excepted = value;
                    NotifyPlantSpecDrivenEndTypesForFlangesChanged("Excepted");
                }
            }
        }

        private EndCondition _endCondition;
        public EndCondition EndCondition
        {
            get { return _endCondition; }
            set
            {
                if (_endCondition != value)
                {
                    _endCondition = value;
                    NotifyPlantSpecDrivenEndTypesForFlangesChanged("EndCondition");
                }
            }
        }

        /// <summary>
        /// Called by every setter after the field is updated, so handlers that read the property
        /// see the new value. The null check skips raising when no handler is attached.
        /// </summary>
        private void NotifyPlantSpecDrivenEndTypesForFlangesChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public override string ToString()
        {
            // Prints the full type name followed by Value, Selected and Excepted in angle
            // brackets; for a Value of "RF" that is selected and not excepted, the text ends in
            // "<RF>, <True>, <False>".
            return $"{base.ToString()} <{Value}>, <{Selected}>, <{Excepted}>";
        }
    }
}
