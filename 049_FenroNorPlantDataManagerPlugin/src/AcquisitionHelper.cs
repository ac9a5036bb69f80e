/*
 * Converts a Plant project's acquisition rules and triggers into FenroNor.ElriTor rule and trigger
 * objects and bundles them into one ProjectPartRules. A rule is kept only if it is a property
 * acquisition rule whose operator is one of four recognised kinds; every other rule is dropped
 * without error. Every trigger is converted, but an action or target outside the handled values
 * throws ArgumentOutOfRangeException and aborts the whole conversion. Both output lists keep the
 * order in which the project enumerates its rules and triggers.
 */
namespace FenroNor.PlantDataManagerPlugin
{
    using System.Collections.Generic;
    using System;

    using Autodesk.ProcessPower.ProjectManager;

    using FenroNor.ElriTor;
    using RuleOperator = FenroNor.ElriTor.RuleOperator;

    using AcPlant.Project;

    public static class AcquisitionHelper
    {
        /// <summary>
        /// Reads project.Rules and project.Triggers once each. The result is a new
        /// ProjectPartRules; the project itself is only read.
        /// </summary>
        public static ProjectPartRules CreateProjectPartRules(Project project)
        {
            List<IAcquisitionRule> acquisitionRules = new List<IAcquisitionRule>();
            List<ITrigger> triggers = new List<ITrigger>();

            foreach (PnPAcquisitionRule rule in project.Rules)
            {
                // Rules of any other PnPAcquisitionRule type fall through here and never reach the
                // output.
                if (rule is PnPPropertyAcquisitionRule acquisitionRule)
                {
                    // The type tests below run in this order and the first match wins. If none
                    // matches, this stays null.
                    RuleOperator.Operator ruleOperator = null;
                    if (acquisitionRule.Operator is PnPAnyRelatedTableColumn anyRelatedTableColumn)
                    {
                        ruleOperator = new RuleOperator.AnyRelatedTableColumnOperator(
                            anyRelatedTableColumn.TableName,
                            anyRelatedTableColumn.ColumnName);
                    }
                    else if (acquisitionRule.Operator is PnPRelatedTableColumn relatedTableColumn)
                    {
                        ruleOperator = new RuleOperator.RelatedTableColumnOperator(
                            relatedTableColumn.RelationshipTypeName,
                            relatedTableColumn.SourceRole,
                            relatedTableColumn.TargetRole,
                            relatedTableColumn.TableName,
                            relatedTableColumn.ColumnName);
                    }
                    else if (acquisitionRule.Operator is PnPDrawingProperty drawingProperty)
                    {
                        ruleOperator = new RuleOperator.DrawingPropertyOperator(
                            drawingProperty.CategoryName,
                            drawingProperty.PropertyName);
                    }
                    else if (acquisitionRule.Operator is PnPProjectProperty projectProperty)
                    {
                        ruleOperator = new RuleOperator.ProjectPropertyOperator(
                            projectProperty.CategoryName,
                            projectProperty.PropertyName);
                    }

                    // A null operator marks an unsupported operator kind. Such a rule is skipped
                    // rather than added with a missing operator.
                    if (ruleOperator != null)
                    {
                        string ruleName = acquisitionRule.Name;
                        // Name, class name, column name and the two flags are copied unchanged
                        // from the Plant rule. Only the operator object is translated.
                        AcquisitionRule currRule = new AcquisitionRule(
                            ruleName,
                            acquisitionRule.Classname,
                            acquisitionRule.ColumnName,
                            acquisitionRule.InitializeOnly,
                            acquisitionRule.NotOverridable,
                            ruleOperator);
                        acquisitionRules.Add(currRule);
                    }
                }
            }

            foreach (PnPTrigger trigger in project.Triggers)
            {
                TriggerAction triggerAction;
                // Plant's Insert is renamed to New; Update and Delete keep their names. Any other
                // value throws, discarding the rules already collected.
                switch (trigger.Action)
                {
                    case PnPTriggerAction.Insert:
                        triggerAction = TriggerAction.New;
                        break;
                    case PnPTriggerAction.Update:
                        triggerAction = TriggerAction.Update;
                        break;
                    case PnPTriggerAction.Delete:
                        triggerAction = TriggerAction.Delete;
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }

                TriggerTarget triggerTarget;
                // Every handled target becomes Self, so the target kind is not carried into the
                // result. Any unhandled target value throws.
                switch (trigger.Target)
                {
                    // The P&ID targets all concern the triggering object itself: its attributes, attribute
                    // column, tag and tag attribute all map to Self.
                    case PnPTargetObject.triggerTargetAttributes:
                        triggerTarget = TriggerTarget.Self;
                        break;
                    case PnPTargetObject.triggerTargetAttributeColumn:
                        triggerTarget = TriggerTarget.Self;
                        break;
                    case PnPTargetObject.triggerTargetTag:
                        triggerTarget = TriggerTarget.Self;
                        break;
                    case PnPTargetObject.triggerTargetTagAttribute:
                        triggerTarget = TriggerTarget.Self;
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }

                // The trigger refers to its rule only by RuleName. Nothing here checks that a rule
                // with that name was kept in acquisitionRules.
                Trigger newTigger = new Trigger(trigger.Name, trigger.RuleName, trigger.TableName, triggerAction, triggerTarget);
                triggers.Add(newTigger);
            }

            return new ProjectPartRules(acquisitionRules, triggers);
        }
    }
}
