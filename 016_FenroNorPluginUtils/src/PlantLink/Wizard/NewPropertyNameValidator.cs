/*
 * Checks a proposed property name in order: it must be non-empty, at most 255 characters, made
 * only of ASCII letters, digits and underscores, and not already in use according to the class
 * definition. Each failure throws, and TryValidate turns the outcome into a bool.
 */
using System;
using System.Text.RegularExpressions;

using FenroNor.ElriTor;
using FenroNor.PlantToolsCommon;
using HelpObjects = FenroNor.PlantToolResources.Resources.PlantToolsResources;

namespace FenroNor.PluginUtils.PlantLink.Wizard
{
    public class NewPropertyNameValidator:IValidator
    {
        readonly IClassDefinition _clsDef;

        private const int MaxLength = 255;

        public NewPropertyNameValidator(IClassDefinition clsDef)
        {
            _clsDef = clsDef;
        }

        public void Validate(object obj)
        {
            var name = obj as string;
            if (string.IsNullOrEmpty(name))
            {
                // A null value, a non-string object and an empty string all end up here with
                // ArgumentNullException, not ValidationException.
                throw new ArgumentNullException("obj");
            }

            if (name.Length > MaxLength)
            {
                throw new ValidationException(HelpObjects.PropertyNameTooLong);
            }

            // The anchors force the whole string to match. For example, "Flow_Rate2" passes, while
            // "flow rate" fails on the space.
            var nameRegex = new Regex(@"^[a-zA-Z0-9_]+$");
            if (!nameRegex.IsMatch(name))
            {
                throw new ValidationException(HelpObjects.AcceptedCharactersForPropertyName);
            }

            // The in-use lookup runs only for names that are already well-formed.
            if (_clsDef.IsPropertyNameInUse(name))
            {
                throw new ValidationException(string.Format(HelpObjects.PropertyAlreadyExistsInClassOrDerivedClasses, _clsDef.LocalizedDisplayName));
            }
        }

        public bool TryValidate(object obj)
        {
            try
            {
                this.Validate(obj);
                return true;
            }
            catch(Exception)
            {
                // Any exception, including the ArgumentNullException for empty input, gives false.
                return false;
            }
        }
    }
}
