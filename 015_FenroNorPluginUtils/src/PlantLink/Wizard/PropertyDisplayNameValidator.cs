/*
 * Validates a property display name. Validate throws for a null, empty or non-string value and for
 * text longer than 255 characters, and TryValidate turns any exception into false.
 */
using System;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;

namespace FenroNor.PluginUtils.PlantLink.Wizard
{
    public class PropertyDisplayNameValidator : IValidator
    {
        private const int MaxLength = 255;

        public void Validate(object obj)
        {
            string objAsString = obj as string;
            // A non-string object also becomes null here, so it is reported as
            // ArgumentNullException.
            if (string.IsNullOrEmpty(obj as string))
            {
                throw new ArgumentNullException(nameof(obj));
            }

            if (objAsString.Length > MaxLength)
            {
                throw new ValidationException(PlantToolsResources.DisplayNameTooLong);
            }
        }

        public bool TryValidate(object obj)
        {
            try
            {
                Validate(obj);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
