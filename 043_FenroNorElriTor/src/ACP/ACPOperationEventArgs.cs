/*
 * Carries one object operation event: the operation type, the affected object id and, depending on
 * which constructor was used, either a list of property names or a related object id. The fields
 * that constructor does not set keep their defaults, so Properties can be null. ToString writes
 * every field on one line, including the number of properties and their joined names.
 */
using System;
using System.Collections.Generic;

namespace FenroNor.ElriTor.ACP
{
  public class ACPOperationEventArgs : EventArgs
  {
    public ACPOperationType OperationType { get; }
    public PlantObjectId PlantObjectId { get; }
    public PlantObjectId RelatedPlantObjectId { get; }
    /// <summary>
    /// Stays null unless the string or list constructor is used. The list constructor stores the
    /// caller's list itself, so later changes to that list show up here.
    /// </summary>
    public List<string> Properties { get; } = null;

    public ACPOperationEventArgs(ACPOperationType operationType, PlantObjectId plantObjId)
    {
      OperationType = operationType;
      PlantObjectId = plantObjId;
    }

    public ACPOperationEventArgs(ACPOperationType operationType, PlantObjectId plantObjId, string propertyName)
    {
      OperationType = operationType;
      PlantObjectId = plantObjId;
      Properties = new List<string>() { propertyName };
    }

    public ACPOperationEventArgs(ACPOperationType operationType, PlantObjectId plantObjId, List<string> properties)
    {
      OperationType = operationType;
      PlantObjectId = plantObjId;
      Properties = properties;
    }

    public ACPOperationEventArgs(ACPOperationType operationType, PlantObjectId plantObjId, PlantObjectId relatedPlantObjId)
    {
      OperationType = operationType;
      PlantObjectId = plantObjId;
      RelatedPlantObjectId = relatedPlantObjId;
    }

    public override string ToString()
    {
      // For properties "A" and "B" the output holds "(2, <A, B>)". When Properties is null, the
      // count prints as 0 and the joined part prints empty, because a null interpolates as
      // nothing.
      return $"{base.ToString()}, <{OperationType}>, <{PlantObjectId}>, <{Properties}> ({Properties?.Count??0}, <{(Properties!=null?(string.Join(", ", Properties)):null)}>), <{RelatedPlantObjectId}>";
    }
  }
}
