/*
 * Models the items of a project part: files, drawings, reports, folders, custom views and
 * container nodes that hold other items. Every item keeps the IProjectPart_ it was built with and
 * exposes a virtual IsValid. Each subclass narrows IsValid by ANDing its own checks with
 * base.IsValid, so a drawing is valid only when its Id and Title are set and the inherited
 * ResolvedFileName is non-empty. Folder and container items nest further ProjectItem instances in
 * ChildItems. Drawings compare equal by Id and reports by Name, each only against the exact same
 * runtime type, while the other item types keep reference equality.
 */
using System;
using System.IO;
using FenroNor.ElriTor.Enums;
using FenroNor.PlantToolsCommon;

// ReSharper disable once CheckNamespace

namespace FenroNor.ElriTor
{
    /// <summary>
    /// Project item.
    /// </summary>
    public class ProjectItem
    {
        #region Private fields

        /// <summary>
        /// Set once by the constructor and never reassigned; the constructor does not check it, so
        /// it may be null.
        /// </summary>
        private readonly IProjectPart_ _projectPart;

        #endregion Private fields

        #region Constructors, Destructor, Dispose

        #region Constructors

        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="projectPart"></param>
        public ProjectItem(IProjectPart_ projectPart)
        {
            _projectPart = projectPart;
        }

        #endregion Constructors

        #endregion Constructors, Destructor, Dispose

        #region Properties

        #region Public Virtual Properties

        /// <summary>
        /// A plain item is always valid; overrides combine their checks with base.IsValid, so the
        /// result is the conjunction of every level's conditions.
        /// </summary>
        public virtual bool IsValid => true;

        #endregion Public Virtual Properties

        #region Public Properties

        public IProjectPart_ ProjectPart => _projectPart;

        /// <summary>
        /// Settable after construction, and not used by IsValid or by any Equals override in this
        /// file.
        /// </summary>
        public string Guid { get; set; }

        #endregion Public Properties
        #endregion Properties
    }

    /// <summary>
    /// Custom View.
    /// </summary>
    public class CustomViewItem : ProjectItem
    {
        #region Public properties

        /// <summary>
        /// The constructor replaces this initializer's empty collection with its levels argument,
        /// so Levels is the caller's collection itself, including null if null was passed.
        /// </summary>
        public System.Collections.ObjectModel.Collection<Level> Levels { get; } =
            new System.Collections.ObjectModel.Collection<Level>();

        /// <summary>
        /// One step of the view: an object name paired with a property name, both still settable
        /// after construction.
        /// </summary>
        public class Level
        {
            public Level(string objectname, string property)
            {
                Object = objectname;
                Property = property;
            }
            public string Object { get; set; }
            public string Property { get; set; }
        }

        public string Name { get; }

        public bool IsDrawingScope { get; }

        public string Id { get; }

        #endregion Public properties

        #region Constructors, Destructor, Dispose

        #region Constructors

        /// <summary>
        /// ctor
        /// </summary>
        public CustomViewItem(IProjectPart_ projectPart, string name, bool isDrawingScope, string id, System.Collections.ObjectModel.Collection<Level> levels) : base(projectPart)
        {
            Name = name;
            IsDrawingScope = isDrawingScope;
            Id = id;
            Levels = levels;
        }

        #endregion Constructors

        #endregion Constructors, Destructor, Dispose
    }

    /// <summary>
    /// Drawing File Project Item.
    /// </summary>
    public class DrawingFileProjectItem : FileProjectItem
    {
        #region Public properties

        public string Id { get; }

        public string Title { get; }

        /// <summary>
        /// Adds non-null Id and Title to FileProjectItem's requirement of a non-empty
        /// ResolvedFileName; an empty Id or Title still passes.
        /// </summary>
        public override bool IsValid => this.Id != null && this.Title != null && base.IsValid;

        /// <summary>
        /// File size at ResolvedFileName in whole kibibytes, rounded down by integer division: 1500
        /// bytes gives 1, and 1023 bytes gives 0. Any exception, such as a missing file or an empty
        /// or null path, also yields 0, so 0 does not tell a tiny file from an unreadable one.
        /// </summary>
        public long Size
        {
            get
            {
                try
                {
                    var finfo = new FileInfo(ResolvedFileName);
                    return finfo.Length / 1024;
                }
                catch (Exception){}

                return 0;
            }
        }

        public string DrawingName { get; }

        #endregion Public properties

        #region Constructors, Destructor, Dispose

        #region Constructors

        /// <summary>
        /// ctor
        /// </summary>
        public DrawingFileProjectItem(IProjectPart_ projectPart, string fileName, string relativeFileName, string uncFileName, string resolvedFileName, string id, string title, string drawingName)
            : base(projectPart, fileName, relativeFileName, uncFileName, resolvedFileName)
        {
            Id = id;
            Title = title;
            DrawingName = drawingName;
        }

        #endregion Constructors

        #endregion Constructors, Destructor, Dispose
        #region IEquatable implementation

        /// <summary>
        /// Equal only for the same runtime type and the same Id under ordinal comparison; Title,
        /// DrawingName and the file names are ignored, and two items whose Id is null are equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null || GetType() != obj.GetType())
            {
                return false;
            }
            var second = (DrawingFileProjectItem)obj;

            return string.Equals(Id, second.Id);
        }

        /// <summary>
        /// The hash comes from Id, so two equal drawings hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            // A null Id hashes to 0, which fits Equals treating two null Ids as equal.
            return Id?.GetHashCode() ?? 0;
        }

        #endregion IEquatable implementation
    }

    /// <summary>
    /// DrawingsAndFoldersProjectItem.
    /// </summary>
    public class DrawingsAndFoldersProjectItem : ProjectItem
    {
        #region Public properties

        /// <summary>
        /// As in CustomViewItem, the constructor replaces this empty collection with its childItems
        /// argument, so ChildItems is the caller's own collection, not a copy, and may be null.
        /// </summary>
        public System.Collections.ObjectModel.Collection<ProjectItem> ChildItems { get; } =
            new System.Collections.ObjectModel.Collection<ProjectItem>();

        #endregion Public properties

        #region Constructors, Destructor, Dispose

        #region Constructors

        /// <summary>
        /// ctor
        /// </summary>
        public DrawingsAndFoldersProjectItem(IProjectPart_ projectPart, System.Collections.ObjectModel.Collection<ProjectItem> childItems) : base(projectPart)
        {
            ChildItems = childItems;
        }

        #endregion Constructors

        #endregion Constructors, Destructor, Dispose
    }

    /// <summary>
    /// File Project Item.
    /// </summary>
    public class FileProjectItem : ProjectItem
    {
        #region Public properties

        public string FileName { get; }

        public string RelativeFileName { get; }

        public string UncFileName { get; }

        /// <summary>
        /// The default is empty, but the constructor assigns its argument unconditionally, so null
        /// is possible; IsValid treats null and empty alike as invalid.
        /// </summary>
        public string ResolvedFileName { get; } = string.Empty;

        public override bool IsValid => !string.IsNullOrEmpty(ResolvedFileName) && base.IsValid;

        #endregion Public properties

        #region Constructors, Destructor, Dispose

        #region Constructors

        /// <summary>
        /// ctor
        /// </summary>
        public FileProjectItem(IProjectPart_ projectPart, string fileName, string relativeFileName, string uncFileName, string resolvedFileName) : base(projectPart)
        {
            FileName = fileName;
            RelativeFileName = relativeFileName;
            UncFileName = uncFileName;
            ResolvedFileName = resolvedFileName;
        }

        #endregion Constructors

        #endregion Constructors, Destructor, Dispose
    }

    /// <summary>
    /// FolderProjectItem.
    /// </summary>
    public class FolderProjectItem : ProjectItem
    {
        #region Public properties

        public string Name { get;}

        public string FolderName { get; }

        public string RelativeFolderName { get; }

        public string UncFolderName { get; }

        /// <summary>
        /// This collection is never replaced: it starts empty and grows through AddProjectItem or
        /// through direct changes to the returned collection.
        /// </summary>
        public System.Collections.ObjectModel.Collection<ProjectItem> ChildItems { get;  } =
            new System.Collections.ObjectModel.Collection<ProjectItem>();

        /// <summary>
        /// Name is not checked; only the three folder paths must be non-null, and empty strings
        /// pass.
        /// </summary>
        public override bool IsValid =>
            FolderName != null && RelativeFolderName != null && UncFolderName != null &&
            base.IsValid;

        #endregion Public properties

        #region Constructors, Destructor, Dispose

        #region Constructors

        /// <summary>
        /// ctor
        /// </summary>
        public FolderProjectItem(IProjectPart_ projectPart, string name, string folderName, string relativeFolderName, string uncFolderName) : base(projectPart)
        {
            Name = name;
            FolderName = folderName;
            RelativeFolderName = relativeFolderName;
            UncFolderName = uncFolderName;
        }

        #endregion Constructors

        #endregion Constructors, Destructor, Dispose

        #region Public methods

        /// <summary>
        /// Add Project Item
        /// </summary>
        /// <param name="item"></param>
        public void AddProjectItem(ProjectItem item)
        {
            // Null is rejected so this method never adds a null child; there is no duplicate
            // check, so adding the same item twice stores it twice.
            if (item == null)
            {
                throw new ArgumentNullException(nameof(item));
            }

            ChildItems.Add(item);
        }

        #endregion Public methods
    }

    /// <summary>
    /// Report File Project Item.
    /// </summary>
    public class ReportFileProjectItem : FileProjectItem
    {
        #region Public properties

        public string Name { get; }

        public bool IsSystem { get; }

        /// <summary>
        /// Requires a non-null Name plus FileProjectItem's non-empty ResolvedFileName; IsSystem
        /// does not affect validity.
        /// </summary>
        public override bool IsValid => Name != null && base.IsValid;

        #endregion Public properties

        #region Constructors, Destructor, Dispose

        #region Constructors

        /// <summary>
        /// ctor
        /// </summary>
        public ReportFileProjectItem(IProjectPart_ projectPart, string fileName, string relativeFileName, string uncFileName, string resolvedFileName, string name, bool isSystem) : base(projectPart, fileName, relativeFileName, uncFileName, resolvedFileName)
        {
            Name = name;
            IsSystem = isSystem;
        }

        /// <summary>
        /// ctor
        /// </summary>
        public ReportFileProjectItem(IProjectPart_ projectPart, string resolvedFileName, string name, bool isSystem) : base(
            projectPart, resolvedFileName, resolvedFileName, resolvedFileName, resolvedFileName)
        {
            // This overload passed resolvedFileName as FileName, RelativeFileName, UncFileName and
            // ResolvedFileName alike, so all four hold the same value.
            Name = name;
            IsSystem = isSystem;
        }

        #endregion Constructors

        #endregion Constructors, Destructor, Dispose
        #region IEquatable implementation

        public override bool Equals(object obj)
        {
            if (obj == null || GetType() != obj.GetType())
            {
                return false;
            }
            ReportFileProjectItem second = (ReportFileProjectItem)obj;

            // Equality uses only the exact runtime type and Name under ordinal comparison, so two
            // reports with the same Name but different files are equal.
            return string.Equals(Name, second.Name);
        }

        /// <summary>
        /// Hash is by Name, matching equality, so equal reports hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            return Name?.GetHashCode() ?? 0;
        }

        #endregion IEquatable implementation
    }
}
