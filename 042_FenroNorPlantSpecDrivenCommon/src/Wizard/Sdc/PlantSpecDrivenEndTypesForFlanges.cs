namespace FenroNor.PlantSpecDrivenCommon.Wizard.Sdc
{
    using PlantProjectConfig.Configs.SpecDrivenConfig;
    using PlantProjectConfig.Utilities;
    using System.ComponentModel;

    /// <summary>
    /// Represents spec property format class.
    /// </summary>
    public class PlantSpecDrivenEndTypesForFlanges : INotifyPropertyChanged
    {
        #region Private Declarations

        /// <summary>
        /// Private member variable
        /// </summary>
        private string _value;

        /// <summary>
        /// private member variables for localized values
        /// </summary>
        private string _description = "";
        /// <summary>
        /// Description and ToolTip start as empty strings rather than null, so bound controls get
        /// text from the start.
        /// </summary>
        private string _toolTip = "";

        /// <summary>
        /// Private member variable
        /// </summary>
        private bool _selected;

        /// <summary>
        /// Private member variable
        /// </summary>
        private bool _excepted;

        /// <summary>
        /// Private member variable
        /// </summary>
        private EndCondition _endCondition;


        #endregion

        #region Public Declarations

        /// <summary>
        /// Gets the value of the specification format.
        /// </summary>
        public string Value
        {
            get { return this._value; }
            set
            {
                // Each setter raises PropertyChanged only when the value actually changes, which
                // avoids redundant refreshes of bound controls.
                if (this._value != value)
                {
                    this._value = value;
                    NotifyPlantSpecDrivenEndTypesForFlangesChanged("Value");
                }
            }
        }

        /// <summary>
        /// Gets and sets local value
        /// </summary>
        public string Description
        {
            get { return this._description; }
            set
            {
                if (this._description != value)
                {
                    this._description = value;
                    NotifyPlantSpecDrivenEndTypesForFlangesChanged("Description");
                }
            }
        }
        /// <summary>
        /// Gets and sets the object's tool tip
        /// </summary>
        public string ToolTip
        {
            get { return _toolTip; }
            set
            {
                if (this._toolTip != value)
                {
                    this._toolTip = value;
                    NotifyPlantSpecDrivenEndTypesForFlangesChanged("ToolTip");
                }
            }
        }

        /// <summary>
        /// Gets a value indicating if the format has been selected.
        /// </summary>
        public bool Selected
        {
            get { return this._selected; }
            set
            {
                if (this._selected != value)
                {
                    this._selected = value;
                    NotifyPlantSpecDrivenEndTypesForFlangesChanged("Selected");
                }
            }
        }

        /// <summary>
        /// Indicates whether this end type has already been assigned as part of some except code.
        /// </summary>
        public bool Excepted
        {
            // Excepted marks an end type already used by some except code. It is tracked
            // separately from Selected.
            get { return _excepted; }
            set
            {
                if (this._excepted != value)
                {
                    this._excepted = value;
                    NotifyPlantSpecDrivenEndTypesForFlangesChanged("Excepted");
                }
            }
        }
        /// <summary>
        /// Gets and sets the end condition
        /// </summary>
        public EndCondition EndCondition
        {
            get { return this._endCondition; }
            set
            {
                // EndCondition is compared with != before assignment, so setting the same value
                // raises no event.
                if (this._endCondition != value)
                {
                    this._endCondition = value;
                    NotifyPlantSpecDrivenEndTypesForFlangesChanged("EndCondition");
                }
            }
        }
        #endregion

        #region Events
        /// <summary>
        /// Occurs when [property changed].
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Notifies the plant spec driven end types for flanges changed.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
		private void NotifyPlantSpecDrivenEndTypesForFlangesChanged(string propertyName)
        {
            // With no subscribers the event is null, and nothing is raised.
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        
        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>
        /// A string that represents the current object.
        /// </returns>
        public override string ToString()
        {
            // The output is the type name followed by Value, Selected and Excepted, for example
            // "…PlantSpecDrivenEndTypesForFlanges <x>, <True>, <False>".
            return string.Format("{0} <{1}>, <{2}>, <{3}>", base.ToString(), this.Value, this.Selected,this.Excepted);
        }
        #endregion
    }
}
