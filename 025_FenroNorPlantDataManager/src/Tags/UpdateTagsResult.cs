/*
 * Collects the outcome of a tag update run: one immutable UpdateTagResult per object, plus a
 * settable summary message. Each result holds the object's id, drawing, class, tag format, old and
 * new tag, and a status text. AddResult appends in call order, and Results exposes the list
 * itself, so items can also be added or removed through it.
 */
using System.Collections.Generic;

namespace FenroNor.PlantDataManager.Tags
{
    public class UpdateTagResult
    {
        public UpdateTagResult(string pnpId, string drawingNumber, string className, string tagFormat, string oldTag, string newTag, string status)
        {
            PnPID = pnpId;
            DrawingNumber = drawingNumber;
            ClassName = className;
            TagFormat = tagFormat;
            OldTag = oldTag;
            NewTag = newTag;
            Status = status;
        }

        public string PnPID { get; }
        public string DrawingNumber { get; }
        public string ClassName { get; }
        public string TagFormat { get; }
        public string OldTag { get; }
        public string NewTag { get; }
        public string Status { get; }
    }

    public class UpdateTagsResult
    {
        public List<UpdateTagResult> Results { get; } = new List<UpdateTagResult>();

        public string Message { get; set; }

        public void AddResult(string pnpId,
                              string drawingNumber,
                              string className,
                              string tagFormat,
                              string oldTag,
                              string newTag,
                              string status)
        {
            Results.Add(new UpdateTagResult(pnpId, drawingNumber, className, tagFormat, oldTag, newTag, status));
        }
    }
}
