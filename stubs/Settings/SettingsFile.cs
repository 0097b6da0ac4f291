// Stand-in for the shell's live settings files (the host cannot be had here): a JSON settings file per model,
// opened by path, whose keys give live properties that write through on every change.
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using JetBrains.Application.Settings;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.Util;

namespace JetBrains.Common.Util.Shell
{
  public interface ISettingsFactory
  {
    /// <summary>
    /// The live settings file at the path; each change is written to disk at once.
    /// </summary>
    SettingsFileLive OpenLiveSettingsFileOneWayAggressiveFlushing(FileSystemPath file, Lifetime lifetime);
  }

  /// <summary>
  /// Opens model settings files; one open file per path, so every reader shares its live entries.
  /// </summary>
  public class SettingsFactory : ISettingsFactory
  {
    private readonly Dictionary<FileSystemPath, SettingsFileLive> myFiles = new Dictionary<FileSystemPath, SettingsFileLive>();

    public SettingsFileLive OpenLiveSettingsFileOneWayAggressiveFlushing(FileSystemPath file, Lifetime lifetime)
    {
      lock (myFiles)
      {
        if (!myFiles.TryGetValue(file, out var opened))
          myFiles.Add(file, opened = new SettingsFileLive(file));
        return opened;
      }
    }
  }

  public class SettingsFileLive
  {
    private readonly SettingsStorage myStorage;

    public SettingsFileLive(FileSystemPath file)
    {
      myStorage = new SettingsStorage(file);
    }

    public SettingsKeyLive<TKey> GetKey<TKey>() => new SettingsKeyLive<TKey>(myStorage);
  }

  /// <summary>
  /// One settings key of a live file; its entries are given by lambdas such as k => k.SamplingRate.
  /// </summary>
  public class SettingsKeyLive<TKey>
  {
    private readonly IContextBoundSettingsStoreLive myStore;

    internal SettingsKeyLive(IContextBoundSettingsStoreLive store)
    {
      myStore = store;
    }

    public IProperty<TValue> GetProperty<TValue>(Lifetime lifetime, Expression<Func<TKey, TValue>> entry) =>
      myStore.GetValueProperty(lifetime, entry);

    public IProperty<TValue> GetProperty<TValue>(Expression<Func<TKey, TValue>> entry, Lifetime lifetime) =>
      myStore.GetValueProperty(lifetime, entry);
  }
}
