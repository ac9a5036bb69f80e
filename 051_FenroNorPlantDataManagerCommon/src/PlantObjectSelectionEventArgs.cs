/*
 * Event data carrying the id of one plant object, set once in the constructor and read through
 * ObjectId.
 */
using System;
using FenroNor.ElriTor;

namespace FenroNor.PlantDataManagerCommon
{
  public class PlantObjectSelectionEventArgs : EventArgs
  {
    readonly PlantObjectId m_objId;

    public PlantObjectId ObjectId
    {
      get { return m_objId; }
    }

    public PlantObjectSelectionEventArgs(PlantObjectId objId)
    {
      this.m_objId = objId;
    }
  }
}
