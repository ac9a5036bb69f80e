namespace PlantCloudCLI
{
    /// <summary>
    /// Which Misc files "DownloadAllPTFiles" fetches: the PlantTools zip (Default), every Misc file
    /// (Project), or the zip, the project database, the PlantTools files and the files their
    /// configurations reference (Full).
    /// </summary>
    internal enum PtDownloadScope
    {
        Default,
        Project,
        Full,
    }
}
