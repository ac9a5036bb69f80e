/*
 * Converts a project's property acquisition rules and triggers into ElriTor rule and trigger
 * objects and returns them together as one ProjectPartRules. Rules are converted first, then
 * triggers. A rule that is not a PnPPropertyAcquisitionRule, or whose operator is none of the four
 * recognized kinds, is dropped without error. A trigger with an unmapped action or target instead
 * throws and aborts the whole conversion.
 */
using System;
using System.Collections.Generic;

using FenroNor.AcPlant.Project;
using FenroNor.ElriTor;

using Autodesk.ProcessPower.ProjectManager;

namespace FenroNor.PlantSpecDriven.Utils;

/// <summary>
/// Helper class for project part acquisition.
/// </summary>
public static class AcquisitionHelper
{
    /// <summary>
    /// Create a ProjectPartRules from a Project
    /// </summary>
    public static ProjectPartRules CreateProjectPartRules ( Project project )
    {
        // Rules and triggers are gathered in separate lists and handed together to the
        // ProjectPartRules constructor at the end.
        var rules = new List<IAcquisitionRule>();
        var triggers = new List<ITrigger>();

        foreach ( var rule in project.Rules )
        {
            // The `as` cast yields null for any other rule type, so such rules are skipped.
            PnPPropertyAcquisitionRule propertyRule = rule as PnPPropertyAcquisitionRule;
            if ( propertyRule != null )
            {
                // Stays null when the operator matches none of the four type tests below.
                FenroNor.ElriTor.RuleOperator.Operator oper = null;

                // Each branch copies the identifying table, column, relationship or property
                // fields of the operator into the matching ElriTor operator.
                if ( propertyRule.Operator is PnPAnyRelatedTableColumn pnpOper )
                {
                    oper = new FenroNor.ElriTor.RuleOperator.AnyRelatedTableColumnOperator ( pnpOper.TableName, pnpOper.ColumnName );
                }
                else if ( propertyRule.Operator is PnPRelatedTableColumn pnpRelOper )
                {
                    oper = new FenroNor.ElriTor.RuleOperator.RelatedTableColumnOperator ( pnpRelOper.RelationshipTypeName, pnpRelOper.SourceRole, pnpRelOper.TargetRole, pnpRelOper.TableName, pnpRelOper.ColumnName );
                }
                else if ( propertyRule.Operator is PnPDrawingProperty pnpDrawProp )
                {
                    oper = new FenroNor.ElriTor.RuleOperator.DrawingPropertyOperator ( pnpDrawProp.CategoryName, pnpDrawProp.PropertyName );
                }
                else if ( propertyRule.Operator is PnPProjectProperty pnpPropProp )
                {
                    oper = new FenroNor.ElriTor.RuleOperator.ProjectPropertyOperator ( pnpPropProp.CategoryName, pnpPropProp.PropertyName );
                }

                // A rule whose operator went unmatched is not added, so the output can hold fewer
                // rules than the project.
                if ( oper != null )
                {
                    var name = propertyRule.Name;
                    var classname = propertyRule.Classname;
                    var columnname = propertyRule.ColumnName;
                    var initializeOnly = propertyRule.InitializeOnly;
                    var notOverridable = propertyRule.NotOverridable;

                    rules.Add ( new AcquisitionRule ( name, classname, columnname, initializeOnly, notOverridable, oper ) );
                }
            }
        }

        foreach ( var trigger in project.Triggers )
        {
            TriggerAction action;
            // Insert maps to New. Any other action value throws, so no partial result is returned.
            switch ( trigger.Action )
            {
                case PnPTriggerAction.Insert:
                    action = TriggerAction.New;
                    break;
                case PnPTriggerAction.Update:
                    action = TriggerAction.Update;
                    break;
                case PnPTriggerAction.Delete:
                    action = TriggerAction.Delete;
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            TriggerTarget target;
            // Component size and component both map to Self, while pipeline item and piping
            // network system both map to Related, so that distinction is lost in the output.
            switch ( trigger.Target )
            {
                case PnPTargetObject.CurrentPipingComponentSize:
                    target = TriggerTarget.Self;
                    break;
                case PnPTargetObject.CurrentPipingComponent:
                    target = TriggerTarget.Self;
                    break;
                case PnPTargetObject.CurrentPipelineItem:
                    target = TriggerTarget.Related;
                    break;
                case PnPTargetObject.CurrentPipingNetworkSystem:
                    target = TriggerTarget.Related;
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            // The rule name is kept as given.
            triggers.Add ( new Trigger ( trigger.Name, trigger.RuleName, trigger.TableName, action, target ) );
        }

        return new ProjectPartRules ( rules, triggers );
    }
}
