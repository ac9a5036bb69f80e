/*
 * Checks a proposed property name against the given class definition by throwing on the first rule
 * it breaks: presence, length, allowed characters, then whether the name is already in use.
 * TryValidate runs the same checks and returns the outcome as a bool.
 */
using System;
using System.Text.RegularExpressions;
using FenroNor.ElriTor;
using FenroNor.PlantToolResources.Resources;
using FenroNor.PlantToolsCommon;

namespace FenroNor.PluginUtils.PlantLink.Wizard
{
    public class NewPropertyNameValidator : IValidator
    {
        #region Fields
        private readonly IClassDefinition _clsDef;
        private const int MaxLength = 255;
        #endregion

        #region Public
        public NewPropertyNameValidator(IClassDefinition clsDef)
        {
            _clsDef = clsDef;
        }

        public void Validate(object obj)
        {
            // A null, empty or non-string argument all give ArgumentNullException rather than
            // ValidationException.
            string name = obj as string;
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentNullException("obj");
            }
            if (name.Length > MaxLength)
            {
                throw new ValidationException(PlantToolsResources.PropertyNameTooLong);
            }
            // Only ASCII letters, digits and underscores: "Flow_Rate2" passes, while "Flow Rate"
            // and "Flöw" fail.
            Regex rx = new Regex("^[a-zA-Z0-9_]+$");

            if (rx.IsMatch(name) == false)
            {
                throw new ValidationException(PlantToolsResources.AcceptedCharactersForPropertyName);
            }
            // Runs last, so the class definition is only queried for names that are already well
            // formed.
            if (_clsDef.IsPropertyNameInUse(name))
            {
                throw new ValidationException(string.Format(PlantToolsResources.PropertyAlreadyExistsInClassOrDerivedClasses, _clsDef.LocalizedDisplayName));
            }
        }

        /// <summary>
        /// Every exception, including ArgumentNullException, maps to false.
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
        #endregion
    }
}
