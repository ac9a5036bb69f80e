/*
 * Event data telling handlers whether the current project changed because a project is loading or
 * because it is closing.
 */
using System;

namespace FenroNor.ElriTor
{
  public class CurrentProjectChangedEventArgs : EventArgs
  {
    public bool IsLoading { get; private set; }
    public bool IsClosing { get; private set; }

    public CurrentProjectChangedEventArgs(bool isLoading, bool isClosing)
    {
      IsLoading = isLoading;
      IsClosing = isClosing;
    }
  }
}
