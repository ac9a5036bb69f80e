/*
 * Holds a project part's acquisition rules and triggers, and indexes the rules by name for lookup.
 */
using System.Collections.Generic;

namespace FenroNor.ElriTor
{
    public class ProjectPartRules
    {
        private readonly List<IAcquisitionRule> m_acqRules;
        private readonly List<ITrigger> m_triggers;

        /// <summary>
        /// When several rules share a Name, the first in the list is indexed here, while
        /// AcquisitionRules still returns all of them.
        /// </summary>
        private readonly Dictionary<string, IAcquisitionRule> m_nameRuleDict = new Dictionary<string, IAcquisitionRule>();

        public ProjectPartRules(List<IAcquisitionRule> acqRules, List<ITrigger> triggers)
        {
            m_acqRules = acqRules;
            m_triggers = triggers;
            foreach (var rule in m_acqRules)
            {
                if (!m_nameRuleDict.ContainsKey(rule.Name))
                { 
                    m_nameRuleDict.Add(rule.Name, rule);
                }
            }

        }

        public IEnumerable<IAcquisitionRule> AcquisitionRules => m_acqRules;


        public IEnumerable<ITrigger> Triggers => m_triggers;

        /// <summary>
        /// Returns null for an unknown name; a null ruleName makes the dictionary throw
        /// ArgumentNullException.
        /// </summary>
        public IAcquisitionRule GetAcquisitionRule(string ruleName)
        {
            if (m_nameRuleDict.ContainsKey(ruleName))
            {
                return m_nameRuleDict[ruleName];
            }
            return null;
        }
    }

}
