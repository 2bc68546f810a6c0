using System;
using System.Collections.ObjectModel;
using System.Windows.Data;

namespace PribeDex.Tekla.StruXmlImport
{
  /// <summary>
  /// The messages shown in the window's log grid, one entry per call. It may be written from the
  /// load's worker task: the grid's view takes each change on the UI thread.
  /// </summary>
  public class Log : ObservableCollection<LogEntry>
  {
    private readonly object sync = new object();

    /// <summary>
    /// Must be created on the UI thread.
    /// </summary>
    public Log()
    {
      BindingOperations.EnableCollectionSynchronization(this, sync);
    }

    public void Message(string text)
    {
      Write(LogEntry.Kinds.Info, text);
    }

    public void WarningMessage(string text)
    {
      Write(LogEntry.Kinds.Warning, text);
    }

    public void ErrorMessage(string text)
    {
      Write(LogEntry.Kinds.Error, text);
    }

    public void CompletedMessage(string text)
    {
      Write(LogEntry.Kinds.Completed, text);
    }

    private void Write(LogEntry.Kinds kind, string text)
    {
      lock (sync)
      {
        Add(new LogEntry(kind, text));
      }
    }
  }

  public class LogEntry
  {
    public enum Kinds { Info, Warning, Error, Completed }

    public LogEntry(Kinds kind, string text)
    {
      Time = DateTime.Now.ToLongTimeString();
      Kind = kind;
      Text = text;
    }

    public string Time { get; private set; }
    public Kinds Kind { get; private set; }
    public string Text { get; private set; }
  }
}
