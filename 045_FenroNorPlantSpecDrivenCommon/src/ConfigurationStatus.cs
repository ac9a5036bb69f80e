using FenroNor.PlantToolResources.Resources;

namespace FenroNor.PlantSpecDrivenCommon
{
    /// <summary>
    ///  Represent the configuration status of a Spec Driven Link Configuration (see <see cref="PlantProjectConfig.Configs.SpecDrivenConfig.SpecDrivenLinkConfig.SpecDrivenLinkConfiguration"/>
    /// </summary>
    public class ConfigurationStatus
    {
        private Status _status;
        private System.Exception _error;

        /// <summary>
        ///  Gets a description of the configuration status.
        /// </summary>
        public string Description
        {
            get
            {
                // A status value outside these four throws rather than showing an empty
                // description.
                switch ( _status )
                {
                    case Status.NotInitialized:
                        return PlantToolsResources.LinkStatus_NotInitialized;

                    case Status.Success:
                        return PlantToolsResources.LinkStatus_Active; 

                    case Status.Disabled:
                        return PlantToolsResources.LinkStatus_Disabled;

                    case Status.Fail:
                        // A failure with a recorded exception shows that exception's message
                        // instead of the generic failed text.
                        return _error == null ? PlantToolsResources.LinkStatus_Failed : _error.Message;
                    
                    default:
                        throw new System.ArgumentOutOfRangeException();
                }
            }
        }

        /// <summary>
        ///  Gets or sets the enum <see cref="Status"/>. 
        /// </summary>
        public  Status        Status
        {
            get { return _status; }
            // Setting Status does not clear Error, so a stale exception stays readable after the
            // status moves away from Fail.
            set { _status = value; }
        }

        /// <summary>
        /// Gets or sets the exception of this link configuration.
        ///  This is a very convenient property because it changes the Status to <see cref="Status.Fail"/>
        /// </summary>
        public  System.Exception Error
        {
            get { return _error; }
            set
            {
                _error       = value;
                // Assigning any value, null included, forces Fail; with null the description falls
                // back to the generic failed text.
                this.Status = Status.Fail;
            }
        }
    }

} // end of namespace
