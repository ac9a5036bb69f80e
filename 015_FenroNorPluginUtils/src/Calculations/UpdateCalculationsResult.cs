/*
 * Collects the outcome of a calculation update. UpdateCalculationsResult holds an overall message
 * and an ordered list of per-property results added through its two AddResult overloads. Each
 * UpdateCalculationResult records the project part, class, property, status text and error flag,
 * given directly or derived from an exception. ErrorDescriptionDetailed then picks the most
 * detailed text available.
 */
namespace FenroNor.PluginUtils.Calculations {
    using System;
    using System.Collections.Generic;

    public class UpdateCalculationsResult
    {
        /// <summary>
        /// The getter returns the same mutable list, and entries stay in the order AddResult was
        /// called.
        /// </summary>
        public List<UpdateCalculationResult> Results { get; } = new List<UpdateCalculationResult>();

        public string Message { get; set; }

        public void AddResult(string projectPart, string className, string propertyName,
            string status, bool hasError)
        {
            var result = new UpdateCalculationResult(projectPart, className, propertyName, status, hasError);
            Results.Add(result);
        }

        /// <summary>
        /// Records an exception outcome, which is always flagged as an error with the exception
        /// message as its status.
        /// </summary>
        public void AddResult(string projectPart, string className, string propertyName, Exception ex)
        {
            var result = new UpdateCalculationResult(projectPart, className, propertyName, ex);
            Results.Add(result);
        }
    }

    public class UpdateCalculationResult
    {
        private readonly string _projectPart;
        private readonly string _className;
        private readonly string _propertyName;
        private readonly string _status;
        private readonly Exception _ex;
        private readonly bool _hasError;

        public UpdateCalculationResult(string projectPart, string className, string propertyName,
            string status, bool hasError)
        {
            _projectPart = projectPart;
            _className = className;
            _propertyName = propertyName;
            _status = status;
            _hasError = hasError;
        }

        /// <summary>
        /// The status is taken from ex.Message, so a null ex throws a NullReferenceException here.
        /// </summary>
        public UpdateCalculationResult(string projectPart, string className, string propertyName, Exception ex)
        {
            _projectPart = projectPart;
            _className = className;
            _propertyName = propertyName;
            _ex = ex;
            _hasError = true;
            _status = ex.Message;
        }

        public string ProjectPart => _projectPart;

        public string ClassName => _className;

        public string PropertyName => _propertyName;

        public string Status => _status;

        public bool HasError => _hasError;

        /// <summary>
        /// Prefers the stack trace, then the exception message; without an exception it gives the
        /// status when flagged as an error, else an empty string. An exception that was created but
        /// never thrown has no stack trace, so its message is used.
        /// </summary>
        internal string ErrorDescriptionDetailed
        {
            get
            {
                if (_ex == null)
                {
                    if (_hasError)
                    {
                        return _status;
                    }

                    return string.Empty;
                }

                if (!string.IsNullOrEmpty(_ex.StackTrace))
                {
                    return _ex.StackTrace;
                }

                return _ex.Message;
            }
        }
    }
}
