/*
 * Validates property input in the wizard through two IValidator classes: Validate throws on bad
 * input, and TryValidate turns any exception into false. A display name must be a non-empty string
 * of at most 255 characters. A new property name must also use only ASCII letters, digits and
 * underscores, and must not already be in use by the given class or its derived classes.
 */
using System;
using FenroNor.ElriTor;
using FenroNor.PlantToolsCommon;
using FenroNor.PlantToolResources;
using FenroNor.PlantToolResources.Resources;
using System.Text.RegularExpressions;

namespace FenroNor.PlantSpecDrivenCommon.Wizard
{
    
    public class PropertyDisplayNameValidator : IValidator
    {
        private const int MaxLength = 255;

        public void Validate(object obj)
        {
            var propDispName = obj as string;

            // A non-string argument casts to null, so for example a boxed int also raises
            // ArgumentNullException rather than a validation error.
            if (string.IsNullOrEmpty(obj as string))
            {
                throw new ArgumentNullException(nameof(obj));
            }

            //Validate length
            if (propDispName.Length > MaxLength)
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

    public class NewPropertyNameValidator : IValidator
    {
        private const int MaxLength = 255;
        /// <summary>
        /// Must be non-null, because the last check calls it after the format checks pass.
        /// </summary>
        private readonly IClassDefinition _clsDef;

        public NewPropertyNameValidator(IClassDefinition clsDef)
        {
            _clsDef = clsDef;
        }

        public void Validate(object obj)
        {
            var propName = obj as string;

            if (string.IsNullOrEmpty(propName))
            {
                throw new ArgumentNullException(nameof(obj));
            }

            //Validate length
            if (propName.Length > MaxLength)
            {
                throw new ValidationException(PlantToolsResources.PropertyNameTooLong);
            }

            //Validate characters (from C# Coding standards)
            var rx = new Regex("^[a-zA-Z0-9_]+$"); //[Keep as regexp!]
            // Anchors force a whole-string match: "Flow_Rate2" passes, while "Flow Rate" (space)
            // and "Débit" (non-ASCII letter) fail.
            if (!rx.IsMatch(propName))
            {
                throw new ValidationException(PlantToolsResources.AcceptedCharactersForPropertyName);
            }

            //Validate if the property name is already used by the class or by derived classes
            if (_clsDef.IsPropertyNameInUse(propName))
            {
                // The message names the class by its localized display name, not its internal
                // name.
                throw new ValidationException(string.Format(PlantToolsResources.PropertyAlreadyExistsInClassOrDerivedClasses, _clsDef.LocalizedDisplayName));
            }
        }

        /// <summary>
        /// Catches every exception, including any thrown by IsPropertyNameInUse, so a lookup
        /// failure also reads as invalid.
        /// </summary>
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
